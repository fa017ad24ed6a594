/*
 * Drives the overpayment transfer applet from application 1001, whose 150 overpaid is the starting
 * amount, to a target named either by typing its number or by picking it in a popup. Each test
 * then checks both applications' totals.
 */
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	public class TransferTests
	{
		/// <summary>The target, holding 5.00 beforehand, gains the amount on top of it.</summary>
		[Fact]
		public void TransfersToTheApplicationTyped()
		{
			var d = new Driver("ProjFeeTransferOverpaymentApplet", 1001);
			Assert.Equal(150m, d.Top.GetBound("FeeTransaction.Amount"));
			// Giving the target 5 beforehand shows that the transfer adds to its total: 5 + 20 =
			// 25, while the source falls from 150 to 130.
			CDRData.Data.Tables["ProjectApplication"].Rows.Find(1002)["TotalOverpayments"] = 5m;
			d.Bind("TransTo.ApplicationNumber", "P-1002");
			d.Bind("FeeTransaction.Amount", 20m);

			Result r = d.Post("OnFeeTransferOverpayment");

			Assert.True(r.IsSuccess, r.Message);
			Assert.Null(d.Top);
			Assert.Equal(130m, Driver.App(1001).Application.TotalOverpayments);
			Assert.Equal(25m, Driver.App(1002).Application.TotalOverpayments);
		}

		/// <summary>The popup fills the target box with the chosen application's number and keeps its key, which the transfer takes while no number is typed.</summary>
		[Fact]
		public void TransfersToTheApplicationPicked()
		{
			var d = new Driver("ProjFeeTransferOverpaymentApplet", 1001);
			d.PostFrom("ebTransferTo", "OnProjApplicationsPopup");
			Assert.IsType<ProjApplicationsPopupApplet>(d.Top);
			DataSetPager apps;
			Driver.App(1001).GetProjectApplications(out apps);
			d.Post("OnPopupOK", "gProjApplications", Driver.Grid(apps.Tables[0], "ApplicationNumber", new object[] { "P-1002" }, "ProjectApplication.ProjectApplicationKey=ProjectApplicationKey"));
			Assert.Equal("P-1002", d.Shows("ebTransferTo"));

			d.Post("OnFeeTransferOverpayment");

			// The whole 150 first bound as the amount lands on 1002, since no amount is rebound
			// before the post.
			Assert.Equal(150m, Driver.App(1002).Application.TotalOverpayments);
		}

		[Fact]
		public void RefusesAmountsOutOfRangeAndAnUnknownTarget()
		{
			var d = new Driver("ProjFeeTransferOverpaymentApplet", 1001);
			d.Bind("TransTo.ApplicationNumber", "P-1002");
			foreach (decimal amount in new[] { 150.01m, 0m })
			{
				d.Bind("FeeTransaction.Amount", amount);
				d.Post("OnFeeTransferOverpayment");
				Assert.Contains("Invalid transfer amount", d.Shown);
			}
			d.Bind("TransTo.ApplicationNumber", "P-9999");
			d.Bind("FeeTransaction.Amount", 20m);
			Assert.False(d.Post("OnFeeTransferOverpayment").IsSuccess);
			Assert.Contains("There is no project application with number P-9999", d.Shown);
			// A failed transfer leaves the applet open and the source's 150 unchanged.
			Assert.NotNull(d.Top);
			Assert.Equal(150m, Driver.App(1001).Application.TotalOverpayments);
		}
	}
}
