<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjAdjustFeeDetail" %>
<wx:GroupBox id="gbFeeRefund" runat="server" Text="Fee">
	<wx:EditBox id="ebFeeDescription" runat="server" Label="Fee" Bind="Fee.FeeDescription" />
	<wx:EditBox id="ebQtyDecVal" runat="server" Label="Quantity" Bind="Fee.Quantity" DataType="Decimal" />
	<wx:EditBox id="ebValueDecVal" runat="server" Label="Value" Bind="Fee.Value" DataType="Decimal" />
	<wx:EditBox id="ebFeeAmount" runat="server" Label="Amount" Bind="Fee.TotalAmount" DataType="Decimal" />
	<wx:EditBox id="ebDestBudgetNo" runat="server" Label="Budget Number" />
	<wx:HTMLComments id="ebComments" runat="server" Label="Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbAdjustFee" runat="server">
	<wx:Button id="btnAdjustFeeClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
