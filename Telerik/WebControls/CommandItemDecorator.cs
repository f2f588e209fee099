/*
 * Hides a wrapped grid item by setting its CSS display style to none when it is not displayed.
 */
namespace Telerik.WebControls
{
    public class CommandItemDecorator : GridItemDecorator
    {
        public CommandItemDecorator(GridItem item) : base(item)
        {
        }

        public override void DecorateItem(GridTableView owner, GridColumn[] columnArray)
        {
            // A null item or a displayed item is left unchanged.
            if ((base.Item != null) && !base.Item.Display)
            {
                base.Item.Style["display"] = "none";
            }
        }
    }
}
