// Stand-in for the maker's billing product (Welririx.Billing). The licence check keeps its
// branches from running, so these types only need to compile.
using Welririx.Core;

namespace Welririx.Billing
{
	public enum PenaltyRunType
	{
		Manual,
		Scheduled
	}

	public interface IPayment : IComponent
	{
		int PaymentKey { get; set; }
		Result LoadByKey();
	}

	public interface ILineItem : IComponent
	{
		int LineItemKey { get; set; }
		Result LoadByKey();
	}
}
