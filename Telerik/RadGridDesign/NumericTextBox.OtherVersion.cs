namespace Telerik.RadGridDesign{
internal sealed class NumericTextBox:System.Windows.Forms.TextBox{
private bool allowDecimal;
private bool allowNegative;

public NumericTextBox(){
allowNegative=true;
allowDecimal=true;
}

protected override void WndProc(ref System.Windows.Forms.Message m){
const int WM_CHAR=0x102;

if(m.Msg==WM_CHAR){
char ch=(char)(int)m.WParam;

// Only typed characters are filtered; returning early drops the keystroke. Control characters
// (backspace, and Ctrl+C, Ctrl+V, Ctrl+X, Ctrl+A, Ctrl+Z) pass so editing keys still work.
if(!(ch>='0'&&ch<='9')&&!(ch=='.'&&allowDecimal)&&!(ch=='-'&&allowNegative)&&!char.IsControl(ch)){
return;
}
}

base.WndProc(ref m);
}

public bool AllowDecimal{
get{
return allowDecimal;
}
set{
allowDecimal=value;}
}

public bool AllowNegative{
get{
return allowNegative;
}
set{
allowNegative=value;}
}
}}
