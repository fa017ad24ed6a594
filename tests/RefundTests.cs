/*
 * Drives the fee refund applet for application 1001: OpenOnFee lists the paid fees, selects one by
 * key and posts to the detail step, whose page depends on the fee. The tests check the refusals
 * along the way, the supervisor check for a fee that is not refundable, the confirm step that a
 * discount adds, and each fee's paid total afterwards.
 */
using System.Data;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	public class RefundTests
	{
		private static Driver OpenOnFee(int feeKey)
		{
			var d = new Driver("ProjFeeRefundApplet", 1001);
			DataSet paid;
			Driver.App(1001).Application.GetPaidFees(out paid, CDRProductFamily.Project);
			d.Post("OnFeeRefundGridNext", "gFeeRefundGrid", Driver.Grid(paid.Tables[0], "ApplicationFeeKey", new object[] { feeKey }, "Fee.ApplicationFeeKey=ApplicationFeeKey"));
			return d;
		}

		[Fact]
		public void RefundsARefundableFee()
		{
			Driver d = OpenOnFee(43);
			Assert.Equal("ProjFeeRefundDetail.aspx", d.PageFile);
			// Fee 43 has 25 paid, so refunding 10 leaves 15, while 25.01 in the next test is one
			// cent too much.
			d.Bind("Fee.TotalAmount", 10m);

			Result r = d.Post("OnFeeRefund");

			Assert.True(r.IsSuccess, r.Message);
			Assert.Null(d.Top);
			Assert.Equal(15m, Driver.Fee(43).TotalPaidAmount);
		}

		[Fact]
		public void RefusesNoSelectionAndAnAmountAbovePaid()
		{
			var d = new Driver("ProjFeeRefundApplet", 1001);
			d.Post("OnFeeRefundGridNext", "gFeeRefundGrid", new GridState());
			Assert.Contains("There is no fee selected", d.Shown);
			Assert.Equal("ProjFeeRefundGrid.aspx", d.PageFile);

			d = OpenOnFee(43);
			d.Bind("Fee.TotalAmount", 25.01m);
			d.Post("OnFeeRefund");
			Assert.Contains("Invalid Refund Amount", d.Shown);
			Assert.Equal(25m, Driver.Fee(43).TotalPaidAmount);

			d.Post("OnFeeRefundPrevious");
			Assert.Equal("ProjFeeRefundGrid.aspx", d.PageFile);
		}

		/// <summary>A fee that is not refundable goes through the supervisor page.</summary>
		[Fact]
		public void NeedsASupervisorForAFeeThatIsNotRefundable()
		{
			Driver d = OpenOnFee(44);
			Assert.Equal("ProjFeeRefundDetailNext.aspx", d.PageFile);
			d.Post("OnFeeRefundDetailNext");
			Assert.Equal("ProjFeeRefundSupervisor.aspx", d.PageFile);

			// Each wrong input is refused in turn: an empty name, a user who is not a supervisor,
			// then a wrong password; the 80 paid stays untouched until the right password goes
			// through.
			d.Post("OnFeeRefund", "ebPassword", "");
			Assert.Contains("A supervisor user name is required", d.Shown);
			d.Bind("SupervisorApproval.Supervisor.UserName", "clerk");
			d.Post("OnFeeRefund", "ebPassword", "clerk-pass");
			Assert.Contains("This user name does not belong to a supervisor", d.Shown);
			d.Bind("SupervisorApproval.Supervisor.UserName", "super");
			d.Post("OnFeeRefund", "ebPassword", "wrong");
			Assert.Contains("Invalid Password", d.Shown);
			Assert.Equal(80m, Driver.Fee(44).TotalPaidAmount);

			Assert.True(d.Post("OnFeeRefund", "ebPassword", "super-pass").IsSuccess);
			Assert.Null(d.Top);
			Assert.Equal(0m, Driver.Fee(44).TotalPaidAmount);
		}

		/// <summary>A designated discount lowers the refundable amount; OK refunds that, Cancel nothing.</summary>
		[Fact]
		public void ConfirmsTheAmountThatADiscountLeaves()
		{
			Driver d = OpenOnFee(45);
			// Posting the refund on fee 45 stops at a confirm page; Cancel keeps all 100 paid,
			// while OK refunds 80 and leaves 20.
			d.Post("OnFeeRefund");
			Assert.Equal("ProjFeeRefundConfirmMessage.aspx", d.PageFile);
			d.Post("OnFeeRefundConfirmCancel");
			Assert.Null(d.Top);
			Assert.Equal(100m, Driver.Fee(45).TotalPaidAmount);

			d = OpenOnFee(45);
			d.Post("OnFeeRefund");
			d.Post("OnFeeRefundConfirmOK");
			Assert.Null(d.Top);
			Assert.Equal(20m, Driver.Fee(45).TotalPaidAmount);
		}
	}
}
