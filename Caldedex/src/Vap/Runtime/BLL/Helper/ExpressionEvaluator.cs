using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Linq;
using Microsoft.CSharp;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
	/// <summary>
	/// Evaluates a C# expression that yields a string, such as "(3*2).ToString()" from a technical
	/// data formula, by compiling it.
	/// </summary>
	public static class ExpressionEvaluator
	{
		public static string EvaluateToString(string code)
		{
			string source = "public static class Evaluator { public static string Evaluate() { return " + code + "; } }";
			var parameters = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false };
			using (var provider = new CSharpCodeProvider())
			{
				CompilerResults results = provider.CompileAssemblyFromSource(parameters, source);
				if (results.Errors.HasErrors)
				{
					throw new ArgumentException("Expression '" + code + "' can't be evaluated: " +
						string.Join("; ", results.Errors.Cast<CompilerError>().Select(e => e.ErrorText)));
				}
				var previous = System.Threading.Thread.CurrentThread.CurrentCulture;
				try
				{
					// Numbers in the formulas are written with a decimal point.
					System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
					return (string)results.CompiledAssembly.GetType("Evaluator").GetMethod("Evaluate").Invoke(null, null);
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = previous;
				}
			}
		}
	}
}
