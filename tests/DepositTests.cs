/*
 * Posts to the clear-deposits applet of application 1001. Selecting fee keys 47 and 48 clears
 * every deposit row and closes the applet, while an empty grid state keeps both rows and shows a
 * message.
 */
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	public class DepositTests
	{
		[Fact]
		public void ClearsTheSelectedDeposits()
		{
			var d = new Driver("ProjFeeClearDepositsApplet", 1001);

			Result r = d.Post("OnClearDeposits", "gDepositAccts", Driver.Grid(Driver.App(1001).Deposits, "ApplicationFeeKey", new object[] { 47, 48 }, "ApplicationFeeKey"));

			Assert.True(r.IsSuccess, r.Message);
			Assert.Null(d.Top);
			Assert.Equal(0, Driver.App(1001).Deposits.Rows.Count);
		}

		[Fact]
		public void RefusesNoSelection()
		{
			var d = new Driver("ProjFeeClearDepositsApplet", 1001);

			d.Post("OnClearDeposits", "gDepositAccts", new GridState());

			Assert.Contains("There are no selected deposits", d.Shown);
			Assert.Equal(2, Driver.App(1001).Deposits.Rows.Count);
		}
	}
}
