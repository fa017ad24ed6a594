/*
 * Drives the fee waive applet for application 1001. WaiveGrid reads the waivable fees afresh and
 * selects the given keys, so a call with no keys gives the current list with nothing selected.
 */
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	public class WaiveTests
	{
		private static GridState WaiveGrid(params int[] feeKeys)
		{
			DataSetPager pager;
			Driver.App(1001).Application.GetWaivableFees(out pager, CDRProductFamily.Project);
			return Driver.Grid(pager.Tables[0], "ApplicationFeeKey", feeKeys.Cast<object>(), "Fee.ApplicationFeeKey=ApplicationFeeKey", "Fee.TotalAmount=TotalAmount");
		}

		[Fact]
		public void WaivesAndHidesTheSelectedFees()
		{
			var d = new Driver("ProjFeeWaiveApplet", 1001);
			d.Post("OnFeeSelect", "gFeeWaiveGrid", WaiveGrid(41, 42));
			// Selecting fees 41 and 42 shows their combined amount of 200 before any waive.
			Assert.Equal(200m, d.Shows("ebTotalSelectedFees"));

			Result r = d.Post("OnFeeWaive", "gFeeWaiveGrid", WaiveGrid(41, 42), "ebWaiveComment", "agreed", "cbHideInApplication", true);

			Assert.True(r.IsSuccess, r.Message);
			Assert.Null(d.Top);
			// Both waived fees leave the waivable list, which held two rows beforehand.
			Assert.Equal(0, WaiveGrid().Data.Rows.Count);
			Assert.True(Driver.Fee(41).IsWaived);
			Assert.True(Driver.Fee(42).IsHiddenInApplication);
		}

		[Fact]
		public void HidesNothingWithoutTheHideFeesRight()
		{
			var box = new CheckBox { ID = "cbHideInApplication" };
			var d = new Driver("ProjFeeWaiveApplet", 1001, Driver.UserWithout("Hide Fees"), () => { var p = new Page(); p.Controls.Add(box); return p; });
			Assert.False(box.Visible);

			// The hide box is posted as true even though it is hidden; without the right, the fee
			// is waived but not hidden.
			d.Post("OnFeeWaive", "gFeeWaiveGrid", WaiveGrid(41), "ebWaiveComment", "", "cbHideInApplication", true);

			Assert.True(Driver.Fee(41).IsWaived);
			Assert.False(Driver.Fee(41).IsHiddenInApplication);
		}

		[Fact]
		public void RefusesNoSelection()
		{
			var d = new Driver("ProjFeeWaiveApplet", 1001);

			d.Post("OnFeeWaive", "gFeeWaiveGrid", WaiveGrid(), "ebWaiveComment", "");

			Assert.Contains(ServerApplication.Strings.LoadLocalString("NoSelectedFees", null), d.Shown);
			Assert.Equal(2, WaiveGrid().Data.Rows.Count);
		}
	}
}
