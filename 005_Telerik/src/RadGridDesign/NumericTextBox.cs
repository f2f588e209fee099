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

// Only typed characters are filtered; returning early drops the keystroke. Backspace (0x8) passes
// so digits can still be deleted.
if(!(ch>='0'&&ch<='9')&&!(ch=='.'&&allowDecimal)&&!(ch=='-'&&allowNegative)&&ch!=0x8){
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
