<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Basic_dw_mnt_05.aspx.cs" Inherits="Modules_Basic_dw_Basic_dw_mnt_05" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<div id="Basic_dw_mnt_05" runat="server" class="hidden main">
		<div id="divDetail">
			<div id="divSurgeryForm">
				<input type="hidden" id="hidHtml" runat="server" />
			</div>
		</div>
	</div>
</body>
</html>
