/*
 * Holds calculation results, and Filled builds a new list on each call that leaves out
 * EmptyCalculationResults placeholders.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace Caldedex.Vap.Calculation;

public class CalculationResultCollection : Collection<CalculationResults>
{
    public ICollection<CalculationResults> Filled => this.Where(r =>
        r is not EmptyCalculationResults
    ).ToList();
}
