using System.Collections.Generic;
using System.Linq;
using System.Data;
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
		public void WaivesTheSelectedFeesWithTheComment()
		{
			var d = new Driver("ProjFeeWaiveApplet", 1001);
			Result r = d.Post("OnFeeWaive", "gFeeWaiveGrid", WaiveGrid(41, 42), "ebWaiveComment", "agreed", "cbHideInApplication", true);

			Assert.True(r.IsSuccess, r.Message);
			Assert.Null(d.Top);
			DataSetPager pager;
			Driver.App(1001).Application.GetWaivableFees(out pager, CDRProductFamily.Project);
			Assert.Empty(pager.Tables[0].Select("ApplicationFeeKey in (41, 42)"));
		}
	}
}
