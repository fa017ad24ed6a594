/*
 * Drives the project overpayment refund applet for application 1001 through a Driver, posting grid
 * selections, bound values and events, then checks the page reached, the messages shown and the
 * figures left in the shared data. OpenOnApplicant opens the applet and posts the applicant grid,
 * so the tests that use it begin on the refund detail page. Config reads the CDR configuration,
 * whose RefundOverpaymentApproval flag decides whether the supervisor page comes between the
 * detail page and the receipt.
 */
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.ConfigurationNew.Derived.CDR;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	public class OverpaymentTests
	{
		private static Driver OpenOnApplicant(int applicantKey)
		{
			var d = new Driver("ProjFeeRefundOverpaymentApplet", 1001);
			// Builds a grid state over the application's applicants with just the given key
			// selected, so the event sees one picked row.
			d.Post("OnRefundOverpaymentApplicantNext", "gApplicants", Driver.Grid(Driver.App(1001).Applicants, "ApplicantKey", new object[] { applicantKey }, "ApplicantKey"));
			return d;
		}

		private static CDRConfig Config
		{
			get { return (CDRConfig)ServerApplication.ConfigContext.GetConfig("CDR"); }
		}

		/// <summary>The applicant picked, not the responsible account holder, is refunded and named on the receipt.</summary>
		[Fact]
		public void RefundsWithASupervisorAndShowsTheReceipt()
		{
			var customer = new Label { ID = "lbCustomer" };
			var address = new Label { ID = "lbAddr" };
			Driver d = OpenOnApplicant(62);
			// The page factory is set after opening so that the receipt page, built later, holds
			// these labels and the test can read what the applet writes into them.
			d.NewPage = () => { var p = new Page(); p.Controls.Add(customer); p.Controls.Add(address); return p; };
			Assert.Equal("ProjFeeRefundOverpayment.aspx", d.PageFile);
			// The amount starts at the whole overpayment of 150, so refunding 40 must leave the
			// 110 checked after the post.
			Assert.Equal(150m, d.Top.GetBound("FeeTransaction.Amount"));
			d.Bind("FeeTransaction.Amount", 40m);
			d.Post("OnFeeRefundDetailOverpaymentNext");
			Assert.Equal("ProjFeeRefundSupervisor.aspx", d.PageFile);
			d.Bind("SupervisorApproval.Supervisor.UserName", "super");

			// The password goes with the post as the value of ebPassword, while the supervisor
			// name was bound beforehand.
			Result r = d.Post("OnFeeRefund", "ebPassword", "super-pass");

			Assert.True(r.IsSuccess, r.Message);
			Assert.Equal("ProjFeeRefundOverpaymentReceipt.aspx", d.PageFile);
			Assert.Equal(110m, Driver.App(1001).Application.TotalOverpayments);
			Assert.Equal("150.00", d.Shows("lbOverpayAmt"));
			Assert.Equal("40", d.Shows("lbRefundAmt"));
			DataRow refund = CDRData.Data.Tables["RefundTransaction"].Rows[0];
			Assert.Equal(62, refund["ApplicantKey"]);
			Assert.Equal(refund["RefundTransactionNumber"].ToString(), d.Shows("lbTransNo"));
			// Compared exactly, so the trailing newline and the two spaces before the postal code
			// are part of the expected format.
			Assert.Equal("John Smith\n", customer.Text);
			Assert.Equal("5 Oak Ave\nSuite 2\nPortland OR,  97201", address.Text);
		}

		/// <summary>Without the approval setting the approval button goes and the refund is direct.</summary>
		[Fact]
		public void RefundsDirectlyWhenNoApprovalIsNeeded()
		{
			var nb = new NavigationBar { ID = "nbProjRefundOverpaymentDetail" };
			nb.Controls.Add(new Button { ID = "btnApproval", Predefined = Button.PredefinedButtons.Custom });
			nb.Controls.Add(new Button { ID = "btnRefund" });
			// The setting lives in shared configuration, so the finally block puts it back to true
			// and other tests still take the supervisor path.
			Config.RefundOverpaymentApproval = false;
			try
			{
				Driver d = OpenOnApplicant(62);
				d.NewPage = () => { var p = new Page(); p.Controls.Add(nb); return p; };
				// Loads the page again now that NewPage is set, so the navigation bar is built and
				// trimmed; with approval off, btnRefund is its sole item.
				d.Load();
				Assert.Equal(new[] { "btnRefund" }, nb.Items.Cast<Button>().Select(b => b.ID));
				d.Bind("FeeTransaction.Amount", 150m);
				d.Post("OnFeeRefundDetailOverpaymentNext");
				Assert.Equal("ProjFeeRefundOverpaymentReceipt.aspx", d.PageFile);
				// Refunding all 150 with no approval step goes straight to the receipt and leaves
				// nothing overpaid.
				Assert.Equal(0m, Driver.App(1001).Application.TotalOverpayments);
			}
			finally
			{
				Config.RefundOverpaymentApproval = true;
			}
		}

		[Fact]
		public void RefusesNoApplicantAndAmountsOutOfRange()
		{
			var d = new Driver("ProjFeeRefundOverpaymentApplet", 1001);
			d.Post("OnRefundOverpaymentApplicantNext", "gApplicants", new GridState());
			Assert.Contains("There is no selected applicant", d.Shown);

			d = OpenOnApplicant(61);
			// 150.01 is one cent above the 150 overpaid and 0 is below any refund, so both bounds
			// are refused while the page and the total stay as they were.
			foreach (decimal amount in new[] { 150.01m, 0m })
			{
				d.Bind("FeeTransaction.Amount", amount);
				d.Post("OnFeeRefundDetailOverpaymentNext");
				Assert.Contains("Invalid refund amount", d.Shown);
			}
			Assert.Equal("ProjFeeRefundOverpayment.aspx", d.PageFile);
			Assert.Equal(150m, Driver.App(1001).Application.TotalOverpayments);
		}

		/// <summary>The responsible account holder is selected and the column of the application type shown.</summary>
		[Fact]
		public void SelectsTheResponsibleAccountHolder()
		{
			var grid = new Grid { ID = "gApplicants", Bind = "ProjectApplication.Applicants", KeyColumn = "ApplicantKey" };
			grid.Controls.Add(new GridColumn { ID = "gcPrimaryApplicant", Bind = "IsPrimary" });
			grid.Controls.Add(new GridColumn { ID = "gcRespAccountHolder", Bind = "IsResponsibleAccountHolder" });
			// Constructing the driver is enough: opening the applet selects applicant 61 and sets
			// the column visibility without any post.
			new Driver("ProjFeeRefundOverpaymentApplet", 1001, null, () => { var p = new Page(); p.Controls.Add(grid); return p; });

			Assert.Equal(61, grid.State.SelectedKey);
			Assert.False(grid.State.Columns[0].Visible);
			Assert.True(grid.State.Columns[1].Visible);
		}
	}
}
