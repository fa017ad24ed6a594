<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeReverseDetail" HeaderTitle="Reverse Payment" %>
<wx:GroupBox id="gbPayment" runat="server" Text="Reversal">
	<wx:EditBox id="ebAdjReason" runat="server" Label="Reason" Bind="FeeTransaction.AdjustmentReason" />
	<wx:EditBox id="ebAuth" runat="server" Label="Authorization" Bind="FeeTransaction.Authorization" />
	<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeeTransaction.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbFeePaymentReverse" runat="server">
	<wx:Button id="btnReversePrevious" runat="server" Text="Previous" Event="OnFeeReversePrevious" />
	<wx:Button id="btnReverse" runat="server" Text="Reverse" Event="OnFeePaymentReverse" />
</wx:NavigationBar>
