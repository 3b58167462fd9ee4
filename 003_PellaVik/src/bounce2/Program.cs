using System;
using System.Windows.Forms;

namespace bounce2
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new BounceForm());
		}
	}
}
