// Stand-in for Visual Studio: the example program that hosts the grid's design-time editors.
// DesignHost.exe propertybuilder|template|pages|skin [step...]
// opens that editor on a grid sited in the stand-in designer host (project folder: the current
// folder), does the steps on it (see FormScript; with none, waits for the user) and prints the
// grid's resulting settings. "template" opens the property builder with the designer in template mode.
using System;
using DesignHost;

static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		DesignSession session = new DesignSession(Environment.CurrentDirectory);
		string[] steps = new string[Math.Max(args.Length - 1, 0)];
		Array.Copy(args, args.Length - steps.Length, steps, 0, steps.Length);
		switch (args.Length == 0 ? "" : args[0])
		{
			case "template":
				session.EnterTemplateMode();
				goto case "propertybuilder";
			case "propertybuilder":
				new FormScript(steps);
				Console.WriteLine("Edited: " + session.OpenComponentEditor(session.Grid));
				break;
			case "pages":
				new FormScript(steps);
				Console.WriteLine("Edited: " + session.OpenComponentEditor(session.Grid.MasterTableView));
				break;
			case "skin":
				new FormScript(steps);
				session.OpenSkinEditor();
				break;
			default:
				Console.Error.WriteLine("usage: DesignHost.exe propertybuilder|template|pages|skin [step...]");
				return 1;
		}
		Console.Write(session.DescribeSettings());
		return 0;
	}
}
