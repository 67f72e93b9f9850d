/*
 * Holds one point as a T0 and TC pair of doubles, both zero when built without arguments.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class PointAL
    {
        public double T0;
        public double TC;

        public PointAL()
        {
        }

        public PointAL(double t0, double tc)
        {
            this.T0 = t0;
            this.TC = tc;
        }
    }
}
