using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;


using EnvDTE;

internal class DteInstanceLocator
{
    // ole32.dll - GetRunningObjectTable
    [DllImport("ole32.dll")]
    private static extern int GetRunningObjectTable(int reserved, out System.Runtime.InteropServices.UCOMIRunningObjectTable prot);

    // ole32.dll - CreateBindCtx
    [DllImport("ole32.dll")]
    private static extern int CreateBindCtx(int reserved, out System.Runtime.InteropServices.UCOMIBindCtx ppbc);

    private Hashtable _ht = new System.Collections.Hashtable();
    public DteInstanceLocator()
    {
        GetProjectProperties();
    }

    // Gets the DTE
    private DTE _getDTE(string idPrefix, string idPostfix) {
        // Get a snapshot of the RunningObjectTable (ROT) and search for an instance of VisualStudio.DTE
        int numFetched = 0;
        UCOMIRunningObjectTable ptrProt = null;
        UCOMIEnumMoniker enumMoniker = null;
        UCOMIMoniker[] moniker = new UCOMIMoniker[1];
        string displayName;
        object obj;
        DTE dteObject = null;

        GetRunningObjectTable(0, out ptrProt);
        ptrProt.EnumRunning(out enumMoniker);	// returns a UCOMIEnumMoniker
        enumMoniker.Reset();		// sets the seek pointer to begining
    
        // Go trough the monikers belonging to the running object table.
        while (enumMoniker.Next(1, moniker, out numFetched) == 0)
        {
            // Create a binding context with no specific information.
            UCOMIBindCtx context;
            CreateBindCtx(0, out context);

            //  Obtain the display name which is the moniker.  
            moniker[0].GetDisplayName(context, null, out displayName);

            if (displayName.StartsWith(idPrefix))
            {
                if (displayName.EndsWith(idPostfix))
                {
                    ptrProt.GetObject(moniker[0], out obj);
                    dteObject = (DTE)obj;
                }
            }
        }
        return dteObject;
    }

    private void GetProjectProperties() {
        _ht.Clear();

        // The prefix of the COM ROT moniker is always "!VisualStudio.DTE"
        // Then a version information follows, i.e. ".7"
        // And the last is the process id of the instance.
        // (we add current process ID later..)
        string pmkPrefix = "!VisualStudio.DTE.7";

        // We should always be able to access the current process from the same process. (no special rights)
        int currentProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;
        DTE dte = _getDTE(pmkPrefix, ":" + currentProcessID.ToString());

        if (dte == null)
            return;
 
        
        System.Array dteProjects = dte.ActiveSolutionProjects as System.Array;
        for (int i = 0; i < dteProjects.Length; i++)
        {
            Project p = dteProjects.GetValue(i) as Project;
            foreach (Property prop in p.Properties)
            {
                _ht.Add(prop.Name, Convert.ToString(prop.Value));
            }
            break;
        }

    }

    public  Hashtable PropertyValues {
        get {
            return _ht;
        }
    }

    public string GetPropertyValue(string name){
        if (_ht.ContainsKey(name))
            return _ht[name].ToString();
        return "";
    }
}
