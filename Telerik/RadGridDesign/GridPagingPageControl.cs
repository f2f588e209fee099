/*
 * Edits a grid's paging settings on a designer page. LoadSettings copies GridEditor.Settings and
 * its PagerStyle into checkboxes, combos and numeric boxes, and SaveSettings writes them back,
 * parsing the numeric text. Each change handler marks the editor dirty except while it is loading.
 * The handlers for paging, visibility, page size and mode also call UpdateControls, which enables
 * each field only when the settings above it make it matter.
 */
namespace Telerik.RadGridDesign{
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data.Design;
using System;
using Telerik.WebControls;
[System.ComponentModel.ToolboxItem(false)]
internal class GridPagingPageControl:PageControlBase,IPagingEditor{
private System.Windows.Forms.CheckBox allowCustomPagingCheck;
private System.Windows.Forms.CheckBox allowPagingCheck;
private System.Windows.Forms.ComboBox modeCombo;
private System.Windows.Forms.TextBox nextPageTextEdit;
/// <summary>
/// Typed input is limited to digits because InitializeComponent turns off decimals and negatives,
/// but text that arrives without typed characters, such as a paste, is not filtered, so every parse
/// of these boxes is guarded.
/// </summary>
private NumericTextBox pageButtonCountEdit;
private NumericTextBox pageSizeEdit;
private System.Windows.Forms.ComboBox posCombo;
private System.Windows.Forms.TextBox prevPageTextEdit;
private System.Windows.Forms.CheckBox visibleCheck;
private HeaderLabel pagingHeader;
private System.Windows.Forms.Label pageSizeLabel;
private System.Windows.Forms.Label rowsLabel;
private HeaderLabel navigationHeader;
private System.Windows.Forms.Label positionLabel;
private System.Windows.Forms.Label modeLabel;
private System.Windows.Forms.Label nextPageTextLabel;
private System.Windows.Forms.Label prevPageTextLabel;
private System.Windows.Forms.Label pageButtonCountLabel;
private System.ComponentModel.Container components=null;

public GridPagingPageControl(){
InitializeComponent();
}

protected override void Dispose(bool disposing){
if(disposing){
if(components!=null){
components.Dispose();
}
}
base.Dispose(disposing );
}

private void OnAllowCustomPagingChanged(object sender,System.EventArgs e){
// LoadSettings writes into these controls, which raises their change events; this guard keeps
// loading from marking the editor dirty.
if(GridEditor.IsLoading())return ;
GridEditor.SetDirty();
}

private void OnAllowPagingChanged(object sender,System.EventArgs e){
if(GridEditor.IsLoading()){
return;
}
GridEditor.SetDirty();
// Refreshes enabled states, since turning paging off disables every field except this checkbox
// itself.
UpdateControls();
}

private void OnVisibleChanged(object sender,System.EventArgs e){
if(GridEditor.IsLoading()){
return;
}
GridEditor.SetDirty();
UpdateControls();
}

private void OnSettingChanged(object sender,System.EventArgs e){
if(GridEditor.IsLoading()){
return;
}
GridEditor.SetDirty();

// Only the mode changes which fields are enabled.
if(sender==modeCombo){
UpdateControls();
}
}

private void OnPageSizeChanged(object sender,System.EventArgs e){
if(GridEditor.IsLoading())return ;
GridEditor.SetDirty();
// A page size of 0 or empty text turns off the navigation fields, so they are recomputed on each
// edit.
UpdateControls();
}

public override void LoadSettings(){
GridSettings settings=GridEditor.Settings;
GridPagerStyle pagerStyle=settings.PagerStyle;

allowPagingCheck.Checked=settings.AllowPaging;
allowCustomPagingCheck.Checked=settings.AllowCustomPaging;

pageSizeEdit.Text=settings.PageSize.ToString();

visibleCheck.Checked=pagerStyle.Visible;
// The combo item order must match the enum values, because the index is cast directly.
modeCombo.SelectedIndex=(int)pagerStyle.Mode;
posCombo.SelectedIndex=(int)pagerStyle.Position;

nextPageTextEdit.Text=pagerStyle.NextPageText;
prevPageTextEdit.Text=pagerStyle.PrevPageText;

pageButtonCountEdit.Text=pagerStyle.PageButtonCount.ToString();
// Called explicitly because the change handlers skip it while loading.
UpdateControls();
}

public override void SaveSettings(){
GridSettings settings=GridEditor.Settings;
GridPagerStyle pagerStyle=settings.PagerStyle;

pagerStyle.Position=(GridPagerPosition)posCombo.SelectedIndex;
pagerStyle.NextPageText=nextPageTextEdit.Text;
pagerStyle.PrevPageText=prevPageTextEdit.Text;

// Empty text saves 10. Text that fails to parse, such as a count beyond int range, puts the stored
// value back in the box.
try{
int pageButtonCount=10;
// Trimming lets " 25 " save as 25.
string pageButtonCountText=pageButtonCountEdit.Text.Trim();

if(pageButtonCountText.Length!=0)pageButtonCount=int.Parse(pageButtonCountText,System.Globalization.CultureInfo.InvariantCulture);

pagerStyle.PageButtonCount=pageButtonCount;
}
catch(Exception){
pageButtonCountEdit.Text=pagerStyle.PageButtonCount.ToString();
}

settings.AllowPaging=allowPagingCheck.Checked;
settings.AllowCustomPaging=allowCustomPagingCheck.Checked;

// Same rule as the button count: empty text saves 10, and a failed parse restores the stored size.
try{
int pageSize=10;
string pageSizeText=pageSizeEdit.Text.Trim();

if(pageSizeText.Length!=0)pageSize=int.Parse(pageSizeText,System.Globalization.CultureInfo.InvariantCulture);

settings.PageSize=pageSize;
}
catch(Exception){
pageSizeEdit.Text=settings.PageSize.ToString();
}

// Visible and Mode are saved even when their controls are disabled, so a disabled field keeps
// whatever it last held.
pagerStyle.Visible=visibleCheck.Checked;
pagerStyle.Mode=(GridPagerMode)modeCombo.SelectedIndex;
}

private void UpdateControls(){
// Empty or unparsable text counts as 0, which disables the navigation fields.
int pageSize=0;
string pageSizeText=pageSizeEdit.Text.Trim();

if(pageSizeText.Length!=0){
try{
pageSize=int.Parse(pageSizeText,System.Globalization.CultureInfo.InvariantCulture);
}
catch(Exception){
}
}

bool allowPaging=allowPagingCheck.Checked;
// With paging allowed but page size 0, pagingActive is false: custom paging and page size stay
// editable while the visible check and every navigation field are disabled.
bool pagingActive=allowPaging&&pageSize!=0;
bool visible=visibleCheck.Checked;

// Indexes 0 and 2 show next/previous buttons. Indexes 1 and 2 show page numbers, so they use the
// button count.
bool nextPrevMode=modeCombo.SelectedIndex==0||modeCombo.SelectedIndex==2;

allowCustomPagingCheck.Enabled=allowPaging;
pageSizeEdit.Enabled=allowPaging;
visibleCheck.Enabled=pagingActive;
// Position and mode also need the pager shown; clearing the visible check disables every
// navigation field below it.
posCombo.Enabled=pagingActive&&visible;
modeCombo.Enabled=pagingActive&&visible;
nextPageTextEdit.Enabled=pagingActive&&visible&&nextPrevMode;
prevPageTextEdit.Enabled=pagingActive&&visible&&nextPrevMode;
pageButtonCountEdit.Enabled=pagingActive&&visible&&modeCombo.SelectedIndex!=0;
}

/// <summary>
/// Builds and places the controls and attaches the change handlers. These stay attached, so when
/// LoadSettings later sets values it raises them, which is why each handler checks IsLoading.
/// </summary>
private void InitializeComponent(){
this.pagingHeader=new HeaderLabel();
this.allowPagingCheck=new System.Windows.Forms.CheckBox();
this.allowCustomPagingCheck=new System.Windows.Forms.CheckBox();
this.pageSizeLabel=new System.Windows.Forms.Label();
this.pageSizeEdit=new NumericTextBox();
this.rowsLabel=new System.Windows.Forms.Label();
this.navigationHeader=new HeaderLabel();
this.visibleCheck=new System.Windows.Forms.CheckBox();
this.positionLabel=new System.Windows.Forms.Label();
this.posCombo=new System.Windows.Forms.ComboBox();
this.modeLabel=new System.Windows.Forms.Label();
this.modeCombo=new System.Windows.Forms.ComboBox();
this.nextPageTextLabel=new System.Windows.Forms.Label();
this.nextPageTextEdit=new System.Windows.Forms.TextBox();
this.prevPageTextLabel=new System.Windows.Forms.Label();
this.prevPageTextEdit=new System.Windows.Forms.TextBox();
this.pageButtonCountLabel=new System.Windows.Forms.Label();
this.pageButtonCountEdit=new NumericTextBox();
this.SuspendLayout();

this.pagingHeader.Location=new System.Drawing.Point(4,4);
this.pagingHeader.Name="label1";
this.pagingHeader.Size=new System.Drawing.Size(500,16);
this.pagingHeader.TabIndex=0;
this.pagingHeader.Text="Paging";

this.allowPagingCheck.FlatStyle=System.Windows.Forms.FlatStyle.System;
this.allowPagingCheck.Location=new System.Drawing.Point(12,24);
this.allowPagingCheck.Name="allowPagingCheck";
this.allowPagingCheck.Size=new System.Drawing.Size(180,16);
this.allowPagingCheck.TabIndex=1;
this.allowPagingCheck.Text="A&llow paging";
this.allowPagingCheck.CheckedChanged+= new System.EventHandler(OnAllowPagingChanged);
this.allowCustomPagingCheck.FlatStyle=System.Windows.Forms.FlatStyle.System;
this.allowCustomPagingCheck.Location=new System.Drawing.Point(220,24);
this.allowCustomPagingCheck.Name="allowCustomPagingCheck";
this.allowCustomPagingCheck.Size=new System.Drawing.Size(180,16);
this.allowCustomPagingCheck.TabIndex=2;
this.allowCustomPagingCheck.Text="Allow &custom paging";
this.allowCustomPagingCheck.CheckedChanged+= new System.EventHandler(OnAllowCustomPagingChanged);
this.pageSizeLabel.Location=new System.Drawing.Point(12,50);
this.pageSizeLabel.Name="label2";
this.pageSizeLabel.Size=new System.Drawing.Size(100,14);
this.pageSizeLabel.TabIndex=3;
this.pageSizeLabel.Text="Page &size:";
this.pageSizeEdit.AllowDecimal=false;
this.pageSizeEdit.AllowNegative=false;
this.pageSizeEdit.Location=new System.Drawing.Point(112,46);
this.pageSizeEdit.Name="pageSizeEdit";
this.pageSizeEdit.Size=new System.Drawing.Size(40,20);
this.pageSizeEdit.TabIndex=4;
this.pageSizeEdit.Text="";
this.pageSizeEdit.TextChanged+= new System.EventHandler(OnPageSizeChanged);
this.rowsLabel.Location=new System.Drawing.Point(158,50);
this.rowsLabel.Name="label3";
this.rowsLabel.Size=new System.Drawing.Size(80,14);
this.rowsLabel.TabIndex=5;
this.rowsLabel.Text="rows";
this.navigationHeader.Location=new System.Drawing.Point(4,78);
this.navigationHeader.Name="label4";
this.navigationHeader.Size=new System.Drawing.Size(500,14);
this.navigationHeader.TabIndex=6;
this.navigationHeader.Text="Page navigation";
this.visibleCheck.FlatStyle=System.Windows.Forms.FlatStyle.System;
this.visibleCheck.Location=new System.Drawing.Point(12,100);
this.visibleCheck.Name="visibleCheck";
this.visibleCheck.Size=new System.Drawing.Size(260,16);
this.visibleCheck.TabIndex=7;
this.visibleCheck.Text="S&how navigation buttons";
this.visibleCheck.CheckedChanged+= new System.EventHandler(OnVisibleChanged);
this.positionLabel.Location=new System.Drawing.Point(12,122);
this.positionLabel.Name="label5";
this.positionLabel.Size=new System.Drawing.Size(150,14);
this.positionLabel.TabIndex=8;
this.positionLabel.Text="&Position:";
this.posCombo.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
this.posCombo.Items.AddRange(new object[]{"Bottom","Top","Top and bottom"});
this.posCombo.Location=new System.Drawing.Point(12,138);
this.posCombo.Name="posCombo";
this.posCombo.Size=new System.Drawing.Size(144,21);
this.posCombo.TabIndex=9;
this.posCombo.SelectedIndexChanged+= new System.EventHandler(OnSettingChanged);
this.modeLabel.Location=new System.Drawing.Point(12,166);
this.modeLabel.Name="label6";
this.modeLabel.Size=new System.Drawing.Size(150,14);
this.modeLabel.TabIndex=10;
this.modeLabel.Text="&Mode:";
this.modeCombo.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
this.modeCombo.Items.AddRange(new object[]{"Next, Previous buttons","Page numbers","Next, Previous and Pages"});
this.modeCombo.Location=new System.Drawing.Point(12,182);
this.modeCombo.Name="modeCombo";
this.modeCombo.Size=new System.Drawing.Size(144,21);
this.modeCombo.TabIndex=11;
this.modeCombo.SelectedIndexChanged+= new System.EventHandler(OnSettingChanged);
this.nextPageTextLabel.Location=new System.Drawing.Point(12,210);
this.nextPageTextLabel.Name="label7";
this.nextPageTextLabel.Size=new System.Drawing.Size(200,14);
this.nextPageTextLabel.TabIndex=12;
this.nextPageTextLabel.Text="&Next page button text:";
this.nextPageTextEdit.Location=new System.Drawing.Point(12,226);
this.nextPageTextEdit.Name="nextPageTextEdit";
this.nextPageTextEdit.Size=new System.Drawing.Size(144,20);
this.nextPageTextEdit.TabIndex=13;
this.nextPageTextEdit.Text="";
this.nextPageTextEdit.TextChanged+= new System.EventHandler(OnSettingChanged);
this.prevPageTextLabel.Location=new System.Drawing.Point(220,210);
this.prevPageTextLabel.Name="label8";
this.prevPageTextLabel.Size=new System.Drawing.Size(200,14);
this.prevPageTextLabel.TabIndex=14;
this.prevPageTextLabel.Text="P&revious page button text:";
this.prevPageTextEdit.Location=new System.Drawing.Point(216,226);
this.prevPageTextEdit.Name="prevPageTextEdit";
this.prevPageTextEdit.Size=new System.Drawing.Size(140,20);
this.prevPageTextEdit.TabIndex=15;
this.prevPageTextEdit.Text="";
this.prevPageTextEdit.TextChanged+= new System.EventHandler(OnSettingChanged);
this.pageButtonCountLabel.Location=new System.Drawing.Point(12,254);
this.pageButtonCountLabel.Name="label9";
this.pageButtonCountLabel.Size=new System.Drawing.Size(200,14);
this.pageButtonCountLabel.TabIndex=16;
this.pageButtonCountLabel.Text="N&umeric buttons:";
this.pageButtonCountEdit.AllowDecimal=false;
this.pageButtonCountEdit.AllowNegative=false;
this.pageButtonCountEdit.Location=new System.Drawing.Point(12,270);
this.pageButtonCountEdit.Name="pageButtonCountEdit";
this.pageButtonCountEdit.Size=new System.Drawing.Size(40,20);
this.pageButtonCountEdit.TabIndex=17;
this.pageButtonCountEdit.Text="";
this.pageButtonCountEdit.TextChanged+= new System.EventHandler(OnSettingChanged);
this.Controls.Add(pageButtonCountEdit);
this.Controls.Add(pageButtonCountLabel);
this.Controls.Add(prevPageTextEdit);
this.Controls.Add(prevPageTextLabel);
this.Controls.Add(nextPageTextEdit);
this.Controls.Add(nextPageTextLabel);
this.Controls.Add(modeCombo);
this.Controls.Add(modeLabel);
this.Controls.Add(posCombo);
this.Controls.Add(positionLabel);
this.Controls.Add(visibleCheck);
this.Controls.Add(navigationHeader);
this.Controls.Add(rowsLabel);
this.Controls.Add(pageSizeEdit);
this.Controls.Add(pageSizeLabel);
this.Controls.Add(allowCustomPagingCheck);
this.Controls.Add(allowPagingCheck);
this.Controls.Add(pagingHeader);
this.Name="GridPagingPageControl";
this.Size=new System.Drawing.Size(520,385);
this.ResumeLayout(false);
}
}}
