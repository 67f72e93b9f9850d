/*
 * A placeholder result that holds only the parameters it was created for.
 */
namespace Caldedex.Vap.Calculation;

public class EmptyCalculationResults : CalculationResults
{
    public EmptyCalculationResults(CalculationParameters parameters)
    {
        this.UnderlyingParameters = parameters;
    }
}
