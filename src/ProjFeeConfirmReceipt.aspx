<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" HeaderTitle="Payment Receipt" %>
<wx:GroupBox id="gbReceipt" runat="server" Text="Receipt">
	<wx:Label id="lbCustomer" runat="server" Caption="Customer" />
	<wx:Label id="lbAddr" runat="server" Caption="Address" />
	<wx:UserControlContainer id="uccFeePaymentSwap" runat="server" />
	<wx:Grid id="gFeesPaid" runat="server">
		<wx:GridColumn id="gcFeeKey" runat="server" Header="Fee" Bind="gcFeeKey" />
		<wx:GridColumn id="gcFeeDesc" runat="server" Header="Description" Bind="gcFeeDesc" />
		<wx:GridColumn id="gcBudgetNo" runat="server" Header="Budget Number" Bind="gcBudgetNo" />
		<wx:GridColumn id="gcPaymentAmt" runat="server" Header="Amount" Bind="gcPaymentAmt" />
	</wx:Grid>
</wx:GroupBox>
<wx:NavigationBar id="nbFeeConfirmReceipt" runat="server">
	<wx:Button id="btnReceiptClose" runat="server" Text="Close" Event="OnFeeConfirmClose" />
</wx:NavigationBar>
