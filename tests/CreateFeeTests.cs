/*
 * Drives the fee-creation applet through Driver, which reloads the seed data and opens the applet
 * on project application 1001 for each test. Each test binds component values or posts control
 * values to named handlers. It then checks values bound on the top applet, the text the pages
 * showed, and the waivable fees of application 1001 read back from storage. A null Top after a
 * post means the applet closed, and a non-null Top means the window stayed open.
 */
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Project.Tests
{
	public class CreateFeeTests
	{
		/// <summary>
		/// Counts the rows of the first table from GetWaivableFees that match a DataTable.Select
		/// filter; "1 = 1" matches every row, so it counts the whole table.
		/// </summary>
		private static int Waivable(string filter)
		{
			DataSetPager pager;
			Driver.App(1001).Application.GetWaivableFees(out pager, CDRProductFamily.Project);
			return pager.Tables[0].Select(filter).Length;
		}

		/// <summary>
		/// The group is written into the bound component and also posted as the ebFeeGroup value,
		/// along with the code, the comments and the waive choice "None".
		/// </summary>
		private static Result Save(Driver d, string handler, string group, string code, string comments = "")
		{
			d.Bind("Fee.FeeGroup", group);
			return d.Post(handler, "ebFeeGroup", group, "ebFeeCode", code, "hcComments", comments, "ddbWaive", "None");
		}

		/// <summary>
		/// Raises OnFeeTextChange with no posted control values, so the lookup works only from the
		/// bound code and description.
		/// </summary>
		private static void FindFeeType(Driver d, string code, string description)
		{
			d.Bind("Fee.FeeCode", code);
			d.Bind("Fee.FeeDescription", description);
			d.Post("OnFeeTextChange");
		}

		/// <summary>The fee type found by code and description, saved with the window left open.</summary>
		[Fact]
		public void FindsTheFeeTypeAndSavesTheFee()
		{
			var d = new Driver("ProjFeeCreateApplet", 1001);
			FindFeeType(d, "REVIEW", "Plan Review");
			Assert.Equal(150m, d.Top.GetBound("Fee.TotalAmount"));
			Assert.Contains(ServerApplication.Strings.LoadLocalString("MaximumFeeAmountApplied", null), d.Shown);

			Result r = Save(d, "OnProjFeeCreate", "PLN", "REVIEW");

			Assert.True(r.IsSuccess, r.Message);
			Assert.NotNull(d.Top);
			Assert.Contains(ServerApplication.Strings.LoadLocalString("FeeSavedSuccessfully", null), d.Shown);
			Assert.Equal(2, Waivable("FeeCode = 'REVIEW' and TotalAmount = 150"));
		}

		[Fact]
		public void AppliesTheMinimumAndRoundsTheTotal()
		{
			var d = new Driver("ProjFeeCreateApplet", 1001);
			FindFeeType(d, "PERMIT", "Building Permit");
			Assert.Equal(50m, d.Top.GetBound("Fee.TotalAmount"));
			Assert.Contains(ServerApplication.Strings.LoadLocalString("MinimumFeeAmountApplied", null), d.Shown);

			d.Bind("Fee.Quantity", 3m);
			d.Bind("Fee.Value", 12.345m);
			d.Post("OnQtyChange");
			// 3 × 12.345 = 37.035, and the expected 37.04 is that product rounded to two places;
			// it is below the earlier 50 yet is not raised to it.
			Assert.Equal(37.04m, d.Top.GetBound("Fee.TotalAmount"));

			// A known code with a description that does not match is expected to give the
			// InvalidFeeType message.
			FindFeeType(d, "PERMIT", "No Such Fee");
			Assert.Contains(ServerApplication.Strings.LoadLocalString("InvalidFeeType", null), d.Shown);
		}

		[Fact]
		public void RefusesAnUnknownGroupOrCodeAndLongComments()
		{
			var d = new Driver("ProjFeeCreateApplet", 1001);
			// Counted before the failing saves, so the check after them shows that none of those
			// saves stored a fee.
			int before = Waivable("1 = 1");

			Assert.True(Save(d, "OnProjFeeCreate", "XYZ", "REVIEW").HasFailed);
			Assert.Contains("Invalid value for Fee Group", d.Shown);
			Assert.True(Save(d, "OnProjFeeCreate", "PLN", "NOPE").HasFailed);
			Assert.Contains(ServerApplication.Strings.LoadLocalString("InvalidFeeType", null), d.Shown);
			Assert.True(Save(d, "OnProjFeeCreate", "BLD", "REVIEW").HasFailed);
			Assert.Contains("Fee Group and Fee Type are not defined for each other", d.Shown);
			// 301 characters is one over the 300 in the expected message; only the message is
			// checked, not the result.
			Save(d, "OnProjFeeCreate", "PLN", "REVIEW", new string('x', 301));
			Assert.Contains("Comments exceed max length of 300", d.Shown);

			Assert.Equal(before, Waivable("1 = 1"));
			// Unlike OnProjFeeCreate, which keeps the window open, OnSaveAndClose leaves no top
			// applet.
			Assert.True(Save(d, "OnSaveAndClose", "PLN", "REVIEW").IsSuccess);
			Assert.Null(d.Top);
		}

		/// <summary>WaiveHide is taken off the drop-down and refused without the Hide Fees right.</summary>
		[Fact]
		public void WaiveHideNeedsTheHideFeesRight()
		{
			// Every request's page holds this one drop-down with a WaiveHide item, so the first
			// load can find ddbWaive and queue a command that removes the selection.
			var dd = new DropDownBox { ID = "ddbWaive" };
			dd.Controls.Add(new DropDownItem { Value = "WaiveHide", Text = "Waive and Hide" });
			var d = new Driver("ProjFeeCreateApplet", 1001, Driver.UserWithout("Hide Fees"), () => { var p = new Page(); p.Controls.Add(dd); return p; });
			Assert.Contains(d.Stack.PendingCommands, c => c is CmdRemoveDropDownSelection);

			FindFeeType(d, "PERMIT", "Building Permit");
			// Picking WaiveHide without the right leaves IsWaived false, while Waive sets it but
			// keeps IsHiddenInApplication false.
			d.Post("OnWaivedDropDownSelectionChanged", "ddbWaive", "WaiveHide");
			Assert.Equal(false, d.Top.GetBound("Fee.IsWaived"));
			d.Post("OnWaivedDropDownSelectionChanged", "ddbWaive", "Waive");
			Assert.Equal(true, d.Top.GetBound("Fee.IsWaived"));
			Assert.Equal(false, d.Top.GetBound("Fee.IsHiddenInApplication"));
		}

		/// <summary>The fee type picked in the description popup and the fee group picked in the group search fill the form.</summary>
		[Fact]
		public void PopupsFillTheFeeTypeAndGroup()
		{
			var d = new Driver("ProjFeeCreateApplet", 1001, null, () => { var p = new Page(); p.Controls.Add(new EditBox { ID = "ebFeeGroup" }); return p; });
			d.Bind("Fee.FeeDescription", "Permit");
			d.PostFrom("ebFeeDescription", "OnFeeDescPopup");
			Assert.IsType<ProjFeeDescPopupApplet>(d.Top);
			DataSetPager types;
			IFeeType filter = (IFeeType)ServerApplication.NewComponent("Welririx.CDR.Project.FeeType", null, d.Stack.User);
			filter.FeeDescription = "Permit";
			filter.GetFeeTypes(out types);
			// Selects the fee type row with key 31 and maps FeeTypeKey and the library's fee group
			// from data columns; OK returns to the create applet.
			d.Post("OnPopupOK", "gFeeTypes", Driver.Grid(types.Tables[0], "APPROJFEETYPEKEY", new object[] { 31 }, "FeeType.FeeTypeKey=APPROJFEETYPEKEY", "FeeType.FeeLibraryType.FeeGroup=FeeGroup"));
			Assert.IsType<ProjFeeCreateApplet>(d.Top);
			Assert.Equal(31, d.Top.GetBound("Fee.FeeType"));
			Assert.Equal(50m, d.Top.GetBound("Fee.TotalAmount"));
			// Shows returns the last value queued for ebFeeGroup in PendingValues, so BLD comes
			// from the picked fee type's row.
			Assert.Equal("BLD", d.Shows("ebFeeGroup"));

			d.PostFrom("ebFeeGroup", "OnFeeGroupPopup");
			DataSetPager groups;
			new FeeGroup().Search(out groups);
			// Picking the PLN row in the generic search grid queues a newer ebFeeGroup value,
			// which replaces BLD.
			d.Post("OnSearchOK", "gSearch", Driver.Grid(groups.Tables[0], "Code", new object[] { "PLN" }, "Code"));
			Assert.Equal("PLN", d.Shows("ebFeeGroup"));
		}
	}
}
