<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeVoidGrid" HeaderTitle="Void Payment" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:Grid id="gFeeVoidGrid" runat="server" KeyColumn="PaymentKey">
	<wx:GridColumn id="gcPaymentKey" runat="server" Header="Payment" Bind="FeePayment.PaymentKey" InternalColumnID="PaymentKey" />
	<wx:GridColumn id="gcPaymentMethod" runat="server" Header="Method" Bind="PaymentMethod" />
	<wx:GridColumn id="gcPaymentDate" runat="server" Header="Date" Bind="PaymentDate" />
	<wx:GridColumn id="gcPaymentAmount" runat="server" Header="Amount" Bind="PaymentAmount" />
	<wx:GridColumn id="gcAmountConfirmed" runat="server" Header="Confirmed" Bind="AmountConfirmed" />
</wx:Grid>
<wx:NavigationBar id="nbFeeVoidPayment" runat="server">
	<wx:Button id="btnVoid" runat="server" Text="Void" Event="OnFeeVoidPayment" />
	<wx:Button id="btnVoidClose" runat="server" Text="Close" Event="OnFeeVoidClose" />
</wx:NavigationBar>
