/*
 * Starts the editor core, passing whether the process runs as 64-bit.
 */
using System;

namespace PmxEditor
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			PmxEditorCore.Run(Environment.Is64BitProcess);
		}
	}
}
