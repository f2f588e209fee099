/*
 * Describes what a grid design dialog can reach: the grid, its designer, a table view and a
 * GridSettings object. It also declares methods to save, refresh the view, check for pending
 * changes and apply them.
 */
namespace Telerik.RadGridDesign {
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.Drawing.Design;
    using Telerik.WebControls;
    
    internal interface IGridDesignContext {
        Telerik.WebControls.RadGrid Grid {
            get;
        }
        
        GridDesigner Designer {
            get;
        }
        
        Telerik.WebControls.GridTableView TableView {
            get;
        }
        
        GridSettings DesignContext {
            get;
        }
        
        void SaveChanges();
        
        void RefreshView();
        
        bool HasPendingChanges();
        
        void ApplyChanges();
    }
}
