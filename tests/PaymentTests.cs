/*
 * Drives the reverse, void and confirm applets over application 1001's payments and checks the
 * pages they move through and the rows left in the paid and awaiting lists. Paid and Awaiting
 * query those lists afresh on each call, so assertions see the data as the posts left it.
 * PaymentGrid turns a list into a grid state with one payment key selected. ConfirmDetail opens
 * the confirm applet with a page factory holding the given controls and steps to the detail page
 * for one payment, so the controls catch what that page and the receipt show.
 */
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	/// <summary>Reverse, void and confirm: the jobs on an application's payments.</summary>
	public class PaymentTests
	{
		private static DataTable Paid()
		{
			DataSetPager pager;
			// The paging result comes back through the out parameter, and only its first table is
			// used.
			Driver.App(1001).Application.GetPaidFeePayments(out pager, CDRProductFamily.Project);
			return pager.Tables[0];
		}

		private static DataTable Awaiting()
		{
			DataSetPager pager;
			Driver.App(1001).Application.GetAwaitingFeePayments(out pager, CDRProductFamily.Project);
			return pager.Tables[0];
		}

		private static GridState PaymentGrid(DataTable payments, int key)
		{
			return Driver.Grid(payments, "PaymentKey", new object[] { key }, "FeePayment.PaymentKey=PaymentKey");
		}

		[Fact]
		public void ReversesAPaymentAndUnpaysItsFees()
		{
			var d = new Driver("ProjFeeReverseApplet", 1001);
			d.Post("OnFeeReverseGridNext", "gFeeReverseGrid", PaymentGrid(Paid(), 54));
			Assert.Equal("ProjFeeReverseDetail.aspx", d.PageFile);
			d.Bind("FeeTransaction.AdjustmentReason", "bounced");

			Result r = d.Post("OnFeePaymentReverse");

			Assert.True(r.IsSuccess, r.Message);
			// A null top applet means the reverse finished and closed; payment 54 then leaves the
			// paid list and fees 43 and 45 drop to nothing paid.
			Assert.Null(d.Top);
			Assert.Empty(Paid().Select("PaymentKey = 54"));
			Assert.Equal(0m, Driver.Fee(43).TotalPaidAmount);
			Assert.Equal(0m, Driver.Fee(45).TotalPaidAmount);
		}

		[Fact]
		public void EachPaymentJobNeedsASelectedPayment()
		{
			var reverse = new Driver("ProjFeeReverseApplet", 1001);
			reverse.Post("OnFeeReverseGridNext", "gFeeReverseGrid", new GridState());
			Assert.Contains("There is no selected payment", reverse.Shown);
			Assert.Equal("ProjFeeReverseGrid.aspx", reverse.PageFile);

			var cancel = new Driver("ProjFeeVoidApplet", 1001);
			cancel.Post("OnFeeVoidPayment", "gFeeVoidGrid", new GridState());
			Assert.Contains("There is no selected payment", cancel.Shown);

			var confirm = new Driver("ProjFeeConfirmApplet", 1001);
			confirm.Post("OnFeeConfirmGridNext", "gFeeConfirmGrid", new GridState());
			Assert.Contains("There is no selected payment", confirm.Shown);
			// The three refused selections change nothing, so the awaiting list still holds its
			// three payments.
			Assert.Equal(3, Awaiting().Rows.Count);
		}

		[Fact]
		public void VoidsAnAwaitingPayment()
		{
			var d = new Driver("ProjFeeVoidApplet", 1001);

			Result r = d.Post("OnFeeVoidPayment", "gFeeVoidGrid", PaymentGrid(Awaiting(), 53));

			Assert.True(r.IsSuccess, r.Message);
			Assert.Null(d.Top);
			Assert.Empty(Awaiting().Select("PaymentKey = 53"));
		}

		private static Driver ConfirmDetail(int paymentKey, params System.Web.UI.Control[] controls)
		{
			var d = new Driver("ProjFeeConfirmApplet", 1001, null, () =>
			{
				var p = new Page();
				foreach (var c in controls) p.Controls.Add(c);
				return p;
			});
			d.Post("OnFeeConfirmGridNext", "gFeeConfirmGrid", PaymentGrid(Awaiting(), paymentKey));
			Assert.Equal("ProjFeeConfirmDetail.aspx", d.PageFile);
			return d;
		}

		/// <summary>A part confirmed leaves the payment awaiting; the rest takes it off and pays its fee; the receipt names the payer and lists the fees paid.</summary>
		[Fact]
		public void ConfirmsAPaymentInParts()
		{
			var box = new EditBox { ID = "ebConfirmAmt" };
			var feesPaid = new Grid { ID = "gFeesPaid" };
			var customer = new Label { ID = "lbCustomer" };
			var address = new Label { ID = "lbAddr" };
			Driver d = ConfirmDetail(52, box, feesPaid, customer, address);
			// Payment 52 already has 30 confirmed, so the box starts with the 50 left of its 80.
			Assert.Equal("50.00", box.Text);

			// Confirming 20 raises the confirmed amount from 30 to 50, and with 30 still left the
			// payment stays in the awaiting list.
			d.Post("OnFeePaymentConfirm", "ebConfirmAmt", 20m);
			Assert.Equal("ProjFeeConfirmReceipt.aspx", d.PageFile);
			Assert.Equal(50m, Driver.Payment(52).AmountConfirmed);
			Assert.Single(Awaiting().Select("PaymentKey = 52"));
			DataRow fee = feesPaid.State.Data.Rows[0];
			Assert.Equal(42, fee["gcFeeKey"]);
			Assert.Equal(80m, fee["gcPaymentAmt"]);
			Assert.Equal("Ann B. Lee\n", customer.Text);
			Assert.Equal("12 Main St\nSalem OR,  97001", address.Text);

			// Going back shows the new remainder of 30; confirming it brings the total to 80,
			// which takes the payment off the awaiting list and sets fee 42's paid total to 80.
			d.Post("OnFeeConfirmPrevious");
			Assert.Equal("30.00", box.Text);
			d.Post("OnFeePaymentConfirm", "ebConfirmAmt", 30m);
			Assert.Empty(Awaiting().Select("PaymentKey = 52"));
			Assert.Equal(80m, Driver.Fee(42).TotalPaidAmount);
		}

		[Fact]
		public void RefusesAnAmountAboveTheRemainingOne()
		{
			Driver d = ConfirmDetail(52, new EditBox { ID = "ebConfirmAmt" });

			// 30 confirmed plus 50.01 exceeds the 80 payment by a cent, so the post is refused and
			// the confirmed amount stays at 30.
			d.Post("OnFeePaymentConfirm", "ebConfirmAmt", 50.01m);

			Assert.Contains("Invalid Confirmed Amount - The total confirmed amount is greater than the payment amount", d.Shown);
			Assert.Equal("ProjFeeConfirmDetail.aspx", d.PageFile);
			Assert.Equal(30m, Driver.Payment(52).AmountConfirmed);
		}

		/// <summary>A payment voided elsewhere fails to confirm, and the retry does not count the amount twice.</summary>
		[Fact]
		public void KeepsTheAmountConfirmedWhenTheConfirmationFails()
		{
			Driver d = ConfirmDetail(52, new EditBox { ID = "ebConfirmAmt" });
			// Marking the row voided behind the open detail page makes the confirmation fail.
			CDRData.Data.Tables["FeePayment"].Rows.Find(52)["PaymentStatus"] = CDRData.Voided;

			Assert.False(d.Post("OnFeePaymentConfirm", "ebConfirmAmt", 30m).IsSuccess);
			// A second attempt with the same 30 must not be judged against 60 confirmed: had the
			// first failure kept its 30, 60 plus 30 would pass 80 and bring up the invalid amount
			// message.
			Assert.False(d.Post("OnFeePaymentConfirm", "ebConfirmAmt", 30m).IsSuccess);

			Assert.DoesNotContain("Invalid Confirmed Amount", d.Shown);
			Assert.Equal(30m, d.Top.GetBound("FeePayment.AmountConfirmed"));
		}
	}
}
