<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebApplicationUsingWebService._Default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
    <script type="text/javascript">
        // Live search: while the box is checked, each key typed in a search box runs the search.
        // The box's id goes to hfServerValue so that the reloaded page gives it the focus back.
        function txtOnKeyPress(id) {
            if (document.getElementById('LiveSearchEnableCheckBox').checked) {
                document.getElementById('hfServerValue').value = id;
                document.getElementById('SearchButton').click();
            }
        }
        window.onload = function () {
            var box = document.getElementById(document.getElementById('hfServerValue').value);
            if (box) { box.focus(); box.setSelectionRange(box.value.length, box.value.length); }
        };
    </script>
</head>
<body>
    <div style="position: fixed; bottom: 0;"><asp:Label ID="FooterLabel" runat="server" /></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:HiddenField ID="hfServerValue" runat="server" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:Image ID="Image1" runat="server" AlternateText="" />
            <asp:Button ID="ButtonLiveSearch" runat="server" Text="Live Search" OnClick="showLiveSearch_Click" />
            <asp:Button ID="ButtonRealTimeInsert" runat="server" Text="Real Time Insert" OnClick="showRealTimeInsert_Click" />
        </asp:Panel>
        <p><asp:Label ID="ErrorLabel" runat="server" Text="..." /></p>
        <asp:Panel ID="Panel1" runat="server">
            <h3>Live search</h3>
        </asp:Panel>
        <asp:FileUpload ID="FileUploader" runat="server" />
        <asp:Button ID="addProjectButton" runat="server" Text="Add project" OnClick="addProjectButton_Click" />
        <br />
        <asp:Button ID="InitButton" runat="server" Text="Init" OnClick="InitButton_Click" />
        <asp:Button ID="unloadButton" runat="server" Text="Unload" OnClick="unloadButton_Click" />
        <asp:Button ID="testProjectButton" runat="server" Text="Test project" OnClick="testProjectButton_Click" />
        <asp:RadioButtonList ID="projectsRadioButtonList" runat="server" AutoPostBack="true"
            OnSelectedIndexChanged="projectsRadioButtonList_SelectedIndexChanged" />
        <asp:Label ID="Label3" runat="server" Text="Records count: " />
        <asp:TextBox ID="RecordsTextBox" runat="server" Text="10" />
        <asp:Panel ID="Panel3" runat="server">
            <h3>Real time insert</h3>
        </asp:Panel>
        <br />
        <asp:Panel ID="DynamicSearchPanel" runat="server" />
        <asp:Label ID="AutoMatchLabel" runat="server" Text="Auto match level: " />
        <asp:TextBox ID="HighLevelTextBox" runat="server" />
        <asp:Label ID="ManualLabel" runat="server" Text="Manual match level: " />
        <asp:TextBox ID="LowLevelTextBox" runat="server" />
        <asp:Button ID="SetThresholdsButton" runat="server" Text="Set thresholds" OnClick="SetThresholdsButton_Click" />
        <br />
        <asp:CheckBox ID="LiveSearchEnableCheckBox" runat="server" Text="Live search" />
        <asp:Button ID="SubmitButton" runat="server" Text="Submit" OnClick="insertButton_Click" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Button ID="SearchButton" runat="server" Text="Search" OnClick="SearchButtonClick" />
                <asp:GridView ID="ResultsGridView" runat="server"
                    OnSelectedIndexChanged="GridView1_SelectedIndexChanged" OnRowEditing="GridView1_RowEditing" />
                <asp:Label ID="TimeLabel" runat="server" Text="..." />
                <asp:Table ID="Table1" runat="server" />
                <asp:Panel ID="DynamicEditPanel" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:Panel ID="PanelDialog" runat="server" Visible="false">
            <asp:Label ID="MessageAboutDuplicatesLabel" runat="server" />
            <asp:Button ID="StrongWriteButton" runat="server" Text="Write" OnClick="StrongWriteButton_Click" />
            <asp:Button ID="CancelWriteButton" runat="server" Text="Cancel" OnClick="CancelWriteButtonClick" />
            <asp:GridView ID="DuplicateGridView" runat="server" />
        </asp:Panel>
        <asp:Button ID="insertButton" runat="server" Text="Insert" OnClick="insertButton_Click" />
        <asp:Button ID="updateButton" runat="server" Text="Update" OnClick="updateButton_Click" />
        <asp:Button ID="deleteButton" runat="server" Text="Delete" OnClick="deleteButton_Click" />
    </form>
</body>
</html>
