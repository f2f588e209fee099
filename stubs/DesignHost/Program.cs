// Stand-in for Visual Studio: the example program that hosts the grid's design-time editors.
// DesignHost.exe propertybuilder | template | pages | skin  -- opens that editor on a grid sited in
// the stand-in designer host (project folder: the current folder) and prints the grid's settings.
using System;
using DesignHost;

static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		DesignSession session = new DesignSession(Environment.CurrentDirectory);
		switch (args.Length == 0 ? "" : args[0])
		{
			case "propertybuilder":
				session.OpenComponentEditor(session.Grid);
				break;
			case "template":
				session.EnterTemplateMode();
				session.OpenComponentEditor(session.Grid);
				break;
			case "pages":
				session.OpenComponentEditor(session.Grid.MasterTableView);
				break;
			case "skin":
				session.OpenSkinEditor();
				break;
			default:
				Console.Error.WriteLine("usage: DesignHost.exe propertybuilder | template | pages | skin");
				return 1;
		}
		Console.Write(session.DescribeSettings());
		return 0;
	}
}
