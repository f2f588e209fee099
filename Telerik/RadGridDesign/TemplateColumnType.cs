/*
 * Builds template columns: each CreateColumn call wraps a new GridTemplateColumn in a
 * TemplateColumnAdapter, then loads its column info.
 */
namespace Telerik.RadGridDesign{
internal class TemplateColumnType:ColumnType{
public TemplateColumnType():base("Template Column",9){
}

public override IGridColumn CreateColumn(){
Telerik.WebControls.GridTemplateColumn templateColumn=new Telerik.WebControls.GridTemplateColumn();
IGridColumn t=new TemplateColumnAdapter(templateColumn);
// This runs before the return, so callers only get the adapter after LoadColumnInfo has run.
t.LoadColumnInfo();
return t;
}
}}
