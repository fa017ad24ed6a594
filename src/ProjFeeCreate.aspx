<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" HeaderTitle="Create Fee" %>
<wx:GroupBox id="gbFee" runat="server" Text="Fee">
	<wx:EditBox id="ebFeeGroup" runat="server" Label="Fee Group" Bind="Fee.FeeGroup" PopupEvent="OnFeeGroupPopup" />
	<wx:EditBox id="ebFeeCode" runat="server" Label="Fee Code" Bind="Fee.FeeCode" />
	<wx:EditBox id="ebFeeDescription" runat="server" Label="Fee Description" Bind="Fee.FeeDescription" Event="OnFeeTextChange" PopupEvent="OnFeeDescPopup" />
	<wx:EditBox id="ebQtyDecVal" runat="server" Label="Quantity" Bind="Fee.Quantity" DataType="Decimal" Event="OnQtyChange" />
	<wx:EditBox id="ebValueDecVal" runat="server" Label="Value" Bind="Fee.Value" DataType="Decimal" Event="OnValueChange" />
	<wx:EditBox id="ebTotalAmount" runat="server" Label="Total Amount" Bind="Fee.TotalAmount" DataType="Decimal" ReadOnly="true" />
	<wx:DropDownBox id="ddbWaive" runat="server" Label="Waive" Event="OnWaivedDropDownSelectionChanged" SelectedValue="None">
		<wx:DropDownItem runat="server" Value="None" Text="None" />
		<wx:DropDownItem runat="server" Value="Waive" Text="Waive" />
		<wx:DropDownItem runat="server" Value="WaiveHide" Text="Waive and Hide" />
	</wx:DropDownBox>
	<wx:CheckBox id="cbWaived" runat="server" Label="Waived" Event="OnWaivedCheckboxChange" />
	<wx:HTMLComments id="hcComments" runat="server" Label="Comments" Bind="Fee.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbProjFeeCreate" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Event="OnProjFeeCreate" />
	<wx:Button id="btnSaveClose" runat="server" Text="Save and Close" Event="OnSaveAndClose" />
	<wx:Button id="btnClose" runat="server" Text="Close" Event="CloseProjFeeCreateWindow" />
</wx:NavigationBar>
