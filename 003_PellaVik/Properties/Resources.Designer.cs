//------------------------------------------------------------------------------
// Strongly typed access to Resources.resx, as the resource designer writes it.
//------------------------------------------------------------------------------

namespace bounce2.Properties
{
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("bounce2.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static global::System.Drawing.Bitmap pow
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pow"); }
		}

		internal static global::System.Drawing.Bitmap h1d3_pow2
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("h1d3_pow2"); }
		}

		internal static global::System.Drawing.Bitmap h1d3_pow3
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("h1d3_pow3"); }
		}

		internal static global::System.Drawing.Bitmap h1d3_pow4
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("h1d3_pow4"); }
		}

		internal static global::System.Drawing.Bitmap magentaball
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("magentaball"); }
		}

		internal static global::System.Drawing.Bitmap yellowball
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("yellowball"); }
		}

		internal static global::System.Drawing.Bitmap h1d3_yellowballp
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("h1d3_yellowballp"); }
		}

		internal static global::System.Drawing.Bitmap powerball
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("powerball"); }
		}
	}
}
