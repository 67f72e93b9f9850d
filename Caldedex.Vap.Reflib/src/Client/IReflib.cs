/*
 * Declares ten refrigerant property calls for clients; nine of them match Aserep32's public
 * wrappers in name and parameters, so those can forward directly.
 */
namespace Caldedex.Vap.Reflib.Client
{
    public interface IReflib
    {
        double ILK_h_V(string refrigerant, double to, double po);

        double ILK_V_V(string refrigerant, double to, double po);

        double ILK_t_B(string refrigerant, double p);

        double ILK_p_D(string refrigerant, double tc);

        double ILK_t_D(string refrigerant, double p);

        double ILK_pc(string refrigerant);

        double ILK_h_V_v(string refrigerant, double tc2, double vc2u);

        /// <summary>
        /// Takes tc2 and pHD, whereas Aserep32's ILK_V_L takes only a temperature.
        /// </summary>
        double ILK_V_LTP(string refrigerant, double tc2, double pHD);

        double ILK_h_L(string refrigerant, double tc2);

        double ILK_F_Entha(string refrigerant, double pc, double hv2);
    }
}
