/*
 * Animates two spinning, bouncing ball images in a window on a 15 ms timer. Each tick, BounceLoop
 * advances the yellow ball's fade state and fades the pow graphic. It then rotates and moves both
 * Balls, tests them for contact with IsCollision and invalidates the form. The Paint handler
 * RenderLoop then draws both balls and the pow image from these shared fields. Each Ball derives
 * its position limits, scale and step length from the form's client height, so OnResize rescales
 * both before the next Move.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Text;

namespace bounce2
{
	public class BounceForm : System.Windows.Forms.Form
	{
		private Timer timer;
		/// <summary>
		/// Tick period in milliseconds; every fade rate below is counted in these ticks.
		/// </summary>
		private int timerInterval = 15;
		private Ball magentaBall, yellowBall;
		/// <summary>
		/// Cleared by typing "stop" then Enter; while false the yellow ball still rotates but skips
		/// Move.
		/// </summary>
		private bool yellowBallMoving = true;
		private Random random = new Random();
		private Image powImage = bounce2.Properties.Resources.pow;
		/// <summary>
		/// Fade state of the yellow ball: 0 plain, 1 fading to the powerball image, 2 powerball, 3
		/// fading back. Double-click moves 0 to 1 and 2 to 3; BounceLoop moves 1 to 2 and 3 to 0.
		/// </summary>
		private int yellowBallState = 0;
		/// <summary>
		/// Ticks spent in the current fade; its 0 value triggers the image swap at a fade's start.
		/// </summary>
		private int yellowBallIndex = 0;
		/// <summary>
		/// Alpha of the powerball overlay drawn over the yellow ball; 0 means no overlay is drawn.
		/// </summary>
		private float yellowBallOpacity = 0f;
		private StringBuilder keyPressBuffer = new StringBuilder("");
		private int powCount = 0;
		private Bitmap[] powArray = { bounce2.Properties.Resources.pow,
										bounce2.Properties.Resources.h1d3_pow2,
										bounce2.Properties.Resources.h1d3_pow3,
										bounce2.Properties.Resources.h1d3_pow4 };
		/// <summary>
		/// Set to 1 on a new contact and lowered 0.06 per tick, so it reaches 0 after 17 ticks.
		/// </summary>
		private float powOpacity = 0f;
		/// <summary>
		/// True while the balls already overlapped on the previous tick, so one contact gives one
		/// pow.
		/// </summary>
		private bool lastWasCollision = false;
		/// <summary>
		/// Top-left corner of the pow image, recorded on the first tick of each contact.
		/// </summary>
		private int lastCollisionX = 0;
		private int lastCollisionY = 0;
        #region Private Variables

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#endregion
		public BounceForm()
		{
			InitializeComponent();

			// MAKE THE IMAGES LOAD FAST
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.UpdateStyles();

			// Integer division comes first: with a 592x366 client, magenta starts at (148, 91) and
			// yellow at (444, 273).
			magentaBall = new Ball(this, bounce2.Properties.Resources.magentaball, new Vector2(ClientRectangle.Width / 4, ClientRectangle.Height / 4), new Vector2(3.5f, 3.5f), 4f);
			yellowBall = new Ball(this, bounce2.Properties.Resources.yellowball, new Vector2(ClientRectangle.Width / 4 * 3, ClientRectangle.Height / 4 * 3), new Vector2(5.5f, 4.8f), 6f);

			timer = new Timer();
			timer.Interval = timerInterval;
			timer.Enabled = true;
			timer.Tick += new System.EventHandler(BounceLoop);
			this.Paint += new PaintEventHandler(RenderLoop);

			this.Show();
			Activate();
			// Toggling TopMost brings the window to the front without leaving it above other
			// windows.
			this.TopMost = true;
			this.TopMost = false;
			this.Focus();
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Only the end of the buffer is checked, so typing "xxstop" then Enter stops the ball;
			// the buffer is emptied on every Enter, matched or not.
			if (e.KeyChar == (char)Keys.Enter)
			{
				if (keyPressBuffer.ToString().EndsWith("stop"))
				{
					this.yellowBallMoving = false;
				}
				else if (keyPressBuffer.ToString().EndsWith("go"))
				{
					this.yellowBallMoving = true;
				}
				keyPressBuffer.Remove(0, keyPressBuffer.Length);
			}
			else
			{
				keyPressBuffer.Append(e.KeyChar);
			}
			base.OnKeyPress(e);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			// A fade only starts from a resting state; double-clicks during a fade are ignored.
			if (yellowBallState == 0 || yellowBallState == 2)
			{
				yellowBallState++;
			}
			base.OnDoubleClick(e);
		}
		protected override void OnResize(EventArgs e)
		{
			// Holds the window at MinimumSize by setting Size back whenever the bounds shrink
			// below it.
			if (Bounds.Width < MinimumSize.Width)
			{
				Size = new Size(MinimumSize.Width, Size.Height);
			}
			if (Bounds.Height < MinimumSize.Height)
			{
				Size = new Size(Size.Width, MinimumSize.Height);
			}
			// The balls are still null during InitializeComponent, which sizes the form and can
			// raise this event. AutoScale pulls each ball back inside the client, then AutoSpeed
			// rescales its step.
			if (magentaBall != null)
			{
				magentaBall.AutoScale();
				magentaBall.AutoSpeed();
			}
			if (yellowBall != null)
			{
				yellowBall.AutoScale();
				yellowBall.AutoSpeed();
			}
			base.OnResize(e);
		}
		private void Collision(Ball ball1, Ball ball2)
		{
			// Starts a new pow at full opacity with one of the four images, since Next's upper
			// bound is exclusive.
			powCount++;
			powOpacity = 1;
			powImage = powArray[random.Next(powArray.Length)];
		}
		/// <summary>
		/// Returns true only on the first tick two balls touch; later overlapping ticks still push
		/// them apart but return false, and separating resets the flag.
		/// </summary>
		private bool IsCollision(Ball ball1, Ball ball2)
		{
			// USE THE LARGEST BALL AS OBJECT A
			Ball a, b;
			// On equal sizes ball1 becomes a.
			if (ball2.scaleDiameter <= ball1.scaleDiameter)
			{
				a = ball1;
				b = ball2;
			}
			else
			{
				a = ball2;
				b = ball1;
			}
			// GET RIGHT TRIANGLE
			double sa = a.scaleDiameter / 2;
			// Locations are top-left corners, so each centre is location plus radius; x and y are
			// the absolute centre gaps.
			double sb = b.scaleDiameter / 2;
			double x = Math.Abs((a.location.x + sa) - (b.location.x + sb));
			double y = Math.Abs((a.location.y + sa) - (b.location.y + sb));

			// PYTHAGOREAN THEOREM
			double hypo = Math.Sqrt(x * x + y * y);

			// RADIUS OF A + RADIUS OF B
			if (hypo <= sa + sb)
			{
				// DEGREE OF COLLISION
				int collisionDeg = 0;
				// Strict comparisons: if the centres share an x or y, collisionDeg stays 0 and
				// nothing is turned or pushed.
				if (a.location.x + sa < b.location.x + sb && a.location.y + sa > b.location.y + sb)
				{
					// Screen y grows downward, so this branch is b's centre right of and above
					// a's. With x and y absolute, Atan2 gives 0 to 90 degrees and this expression
					// lies between 90 and 180; both labels share one response below.
					if (-Math.Atan2(y, x) * (180 / Math.PI) + 90 + 90 < 45)
					{
						// 1
						collisionDeg = 1;
					}
					else
					{
						// 2
						collisionDeg = 2;
					}
				}
				else if (a.location.x + sa > b.location.x + sb && a.location.y + sa > b.location.y + sb)
				{
					// b is left of and above a; the test picks 3 when y exceeds x.
					if (-Math.Atan2(y, x) * (180 / Math.PI) + 90 + 90 < 135)
					{
						// 3
						collisionDeg = 3;
					}
					else
					{
						// 4
						collisionDeg = 4;
					}
				}
				else if (a.location.x + sa > b.location.x + sb && a.location.y + sa < b.location.y + sb)
				{
					// b is left of and below a; the expression lies between 270 and 360.
					if (-Math.Atan2(y, x) * (180 / Math.PI) + 90 + 270 < 225)
					{
						// 5
						collisionDeg = 5;
					}
					else
					{
						// 6
						collisionDeg = 6;
					}
				}
				else if (a.location.x + sa < b.location.x + sb && a.location.y + sa < b.location.y + sb)
				{
					// b is right of and below a; the test picks 7 when y exceeds x.
					if (-Math.Atan2(y, x) * (180 / Math.PI) + 90 + 270 < 315)
					{
						// 7
						collisionDeg = 7;
					}
					else
					{
						// 8
						collisionDeg = 8;
					}
				}
				// HOW FAR THE SMALL BALL HAS EXCEEDED INTO THE BIGGER BALL
				float overlap = (float)Math.Sqrt(((sa + sb - hypo) * (sa + sb - hypo)) / 2);
				// Overlap is the penetration divided by root 2, so pushing b that far on both axes
				// moves it the penetration diagonally: radii 50 and 40 with centres 80 apart give
				// 10, about 7.07 per axis.
				switch (collisionDeg)
				{
					case 1:
					case 2:
					{
						// b is sent toward its own side of a and pushed out of the overlap.
						b.velocity.x = Math.Abs(b.velocity.x);
						b.velocity.y = -Math.Abs(b.velocity.y);

						b.location.x += overlap;
						b.location.y -= overlap;

						// If the overlap persists from last tick, a is also turned away from b; on
						// a first contact a keeps its course and the pow corner is set a radius
						// from a's corner toward b.
						if (lastWasCollision)
						{
							a.velocity.x = -Math.Abs(a.velocity.x);
							a.velocity.y = Math.Abs(a.velocity.y);
						}
						else
						{
							lastCollisionX = (int)(a.location.x + sa);
							lastCollisionY = (int)(a.location.y - sa);
						}
						break;
					}
					case 3:
					case 4:
					{
						b.velocity.x = -Math.Abs(b.velocity.x);
						b.velocity.y = -Math.Abs(b.velocity.y);

						b.location.x -= overlap;
						b.location.y -= overlap;

						if (lastWasCollision)
						{
							a.velocity.x = Math.Abs(a.velocity.x);
							a.velocity.y = Math.Abs(a.velocity.y);
						}
						else
						{
							lastCollisionX = (int)(a.location.x - sa);
							lastCollisionY = (int)(a.location.y - sa);
						}
						break;
					}
					case 5:
					case 6:
					{
						b.velocity.x = -Math.Abs(b.velocity.x);
						b.velocity.y = Math.Abs(b.velocity.y);
						
						b.location.x -= overlap;
						b.location.y += overlap;

						if (lastWasCollision)
						{
							a.velocity.x = Math.Abs(a.velocity.x);
							a.velocity.y = -Math.Abs(a.velocity.y);
						}
						else
						{
							lastCollisionX = (int)(a.location.x - sa);
							lastCollisionY = (int)(a.location.y + sa);
						}
						break;
					}
					case 7:
					case 8:
					{
						b.velocity.x = Math.Abs(b.velocity.x);
						b.velocity.y = Math.Abs(b.velocity.y);

						b.location.x += overlap;
						b.location.y += overlap;

						if (lastWasCollision)
						{
							a.velocity.x = -Math.Abs(a.velocity.x);
							a.velocity.y = -Math.Abs(a.velocity.y);
						}
						else
						{
							lastCollisionX = (int)(a.location.x + sa);
							lastCollisionY = (int)(a.location.y + sa);
						}
						break;
					}
				}
				// Move steps by speedVelocity, which only AutoSpeed recomputes, so the new
				// velocities need it to take effect.
				a.AutoSpeed();
				b.AutoSpeed();
				if (lastWasCollision)
				{
					return false;
				}
				lastWasCollision = true;
			}
			else
			{
				lastWasCollision = false;
			}
			return lastWasCollision;
		}
		public void RenderPow(PaintEventArgs e)
		{
			float scale;
			// diameter is the unscaled image width; a small yellow image gets a smaller pow.
			if (yellowBall.diameter < 100)
			{
				scale = 0.6f * yellowBall.scaleFactor;
			}
			else
			{
				scale = 0.8f * yellowBall.scaleFactor;
			}
			int width = (int)(powImage.Height * scale);
			Bitmap bitmap = new Bitmap(width, width);
			Matrix transformMatrix = new Matrix();
			transformMatrix.Scale(scale, scale, MatrixOrder.Append);
			Graphics powGraphics = Graphics.FromImage(bitmap);
			GraphicsPath path = new GraphicsPath();
			// DrawImage with three points maps the image's top-left, top-right and bottom-left
			// corners there, so transforming these corners scales the whole image.
			path.AddPolygon(new Point[]{	
										   new Point(0,0),
										   new Point(powImage.Width,0), 
										   new Point(0,powImage.Height) 
									   });
			path.Transform(transformMatrix);
			PointF[] points = path.PathPoints;
			powGraphics.DrawImage(powImage, points);
			// Multiplies each pixel's alpha by powOpacity; at 0, as between contacts, the pow is
			// drawn fully transparent.
			ColorMatrix cm = new ColorMatrix(new float[][]   
												{
													new float[] {1,  0,  0,  0,  0},
													new float[] {0,  1,  0,  0,  0},
													new float[] {0,  0,  1,  0,  0},
													new float[] {0,  0,  0,  powOpacity,  0},
													new float[] {0,  0,  0,  0,  1}
												});
			ImageAttributes powAttributes = new ImageAttributes();
			powAttributes.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.DrawImage(bitmap,
			new Rectangle(lastCollisionX, lastCollisionY, bitmap.Width, bitmap.Height),
			0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, powAttributes);
			powAttributes.Dispose();
			path.Dispose();
			powGraphics.Dispose();
			transformMatrix.Dispose();
			bitmap.Dispose();
		}
		public void BounceLoop(object ob, EventArgs e)
		{
			switch (yellowBallState)
			{
				case 1:
				{
					if (yellowBallIndex == 0)
					{
						// The ball shows this image while the powerball is blended over it with
						// rising opacity.
						yellowBall.SetImage(bounce2.Properties.Resources.h1d3_yellowballp);
					}
					yellowBallIndex++;
					// 6 STEPS
					yellowBallOpacity = (yellowBallIndex / 6) * 0.1f;
					if (yellowBallOpacity >= 1)
					{
						// Fade done: the ball becomes the powerball image and the overlay is
						// switched off.
						yellowBallState = 2;
						yellowBallIndex = 0;
						yellowBallOpacity = 0;
						yellowBall.SetImage(bounce2.Properties.Resources.powerball);
					}
					break;
				}
				case 3:
				{
					if (yellowBallIndex == 0)
					{
						yellowBall.SetImage(bounce2.Properties.Resources.h1d3_yellowballp);
					}
					yellowBallIndex++;
					// 6 STEPS
					yellowBallOpacity = 1 - (yellowBallIndex / 6) * 0.1f;
					if (yellowBallOpacity <= 0)
					{
						yellowBallState = 0;
						yellowBallIndex = 0;
						yellowBallOpacity = 0;
						yellowBall.SetImage(bounce2.Properties.Resources.yellowball);
					}
					break;
				}
			}
			// The last 0.06 step overshoots, so opacity is clamped at 0.
			if (powOpacity > 0)
			{
				powOpacity -= 0.06f;
			}
			if (powOpacity < 0)
			{
				powOpacity = 0;
			}
			magentaBall.Rotate();
			magentaBall.Move();
			yellowBall.Rotate();
			if (yellowBallMoving)
			{
				yellowBall.Move();
			}
			// Tested after both moves so this tick's positions are compared.
			if (IsCollision(magentaBall, yellowBall))
			{
				Collision(magentaBall, yellowBall);
			}
			Invalidate(ClientRectangle);
		}
		public void RenderLoop(object ob, PaintEventArgs e)
		{
			// Drawing order sets layering: yellow over magenta, pow over both.
			magentaBall.Render(e);
			yellowBall.Render(e, yellowBallOpacity);
			RenderPow(e);
		}
		/// <summary>
		/// A spinning sprite whose location is its top-left corner; drawn size and step length both
		/// follow the form's client height.
		/// </summary>
		public class Ball
		{
			/// <summary>
			/// velocity scaled by speedFactor; this, not velocity, is what Move adds each tick.
			/// </summary>
			private Vector2 speedVelocity;
			private BounceForm form;
			private Bitmap image;
			public float angle, rotationSpeed;
			public Vector2 location, velocity;
			public float scaleDiameter, scaleFactor, diameter;
			/// <summary>
			/// heightScaleFactor is the client height giving scale 1, and also the 360 degrees at
			/// which Rotate wraps angle.
			/// </summary>
			private const float minScaleFactor = 0.1f, maxScaleFactor = 1.4f, heightScaleFactor = 360;
			
			private float speedFactor = 1f;

			public Ball(BounceForm form, Image image, Vector2 startLocation, Vector2 startVelocity, float startRotationSpeed)
			{
				this.form = form;
				this.location = startLocation;
				this.velocity = startVelocity;
				this.angle = 1;
				this.rotationSpeed = startRotationSpeed;
				// diameter is still 0 here, so this bounds check uses size 0; SetImage then sets
				// the real diameters.
				this.AutoScale();
				this.AutoSpeed();
				SetImage(image);
			}
			public void AutoScale()
			{
				// Float division of height by 360, clamped to 0.1–1.4: a 366-pixel client gives
				// about 1.017.
				scaleFactor = Math.Max(form.ClientRectangle.Height / heightScaleFactor, minScaleFactor);
				scaleFactor = Math.Min(scaleFactor, maxScaleFactor);
				scaleDiameter = scaleFactor * diameter;
				if (location.x + scaleDiameter >= form.ClientRectangle.Width)
				{
					location.x = form.ClientRectangle.Width - scaleDiameter;
				}
				if (location.y + scaleDiameter >= form.ClientRectangle.Height)
				{
					location.y = form.ClientRectangle.Height - scaleDiameter;
				}
				if (location.x < 0)
				{
					location.x = 0;
				}
				if (location.y < 0)
				{
					location.y = 0;
				}
			}
			public void AutoSpeed()
			{
				// Speed is 1.1 times scaleFactor clamped to 0.45–1.3; at 1.017 that is about 1.12,
				// so velocity (3.5, 3.5) steps about (3.91, 3.91).
				speedFactor = Math.Max(1.1f * scaleFactor, 0.45f);
				speedFactor = Math.Min(speedFactor, 1.3f);
				speedVelocity = speedFactor * velocity;
			}
			public void SetImage(Image image)
			{
				// Shifts by half the scaled width change so the new image keeps the old centre:
				// old 100, new 120, scale 1 moves it -10 on both axes. The old bitmap is disposed
				// and the given image copied.
				if (this.image != null)
				{
					float scaleAdd = scaleFactor * (this.image.Width - image.Width) / 2;
					location += new Vector2(scaleAdd, scaleAdd);
					this.image.Dispose();
				}
				this.image = new Bitmap(image);
				diameter = this.image.Width;
				scaleDiameter = scaleFactor * diameter;
			}
			public void Rotate()
			{
				angle += rotationSpeed;
				if (angle >= heightScaleFactor)
				{
					angle -= heightScaleFactor;
				}
			}
			public void Move()
			{
				// A velocity reversed below only changes the step when AutoSpeed runs at the end.
				location += speedVelocity;

				// Far edges allow one pixel past the client: width 592 and scaled diameter 100
				// give maxW 493; reaching it flips x velocity and sets x to 494.
				int maxW = form.ClientRectangle.Width + 1 - (int)scaleDiameter;
				int maxH = form.ClientRectangle.Height + 1 - (int)scaleDiameter;
				if (location.x >= maxW)
				{
					velocity.x = -velocity.x;
					location.x = maxW + 1;
				}
				if (location.y >= maxH)
				{
					velocity.y = -velocity.y;
					location.y = maxH + 1;
				}
				// Near edges force velocity positive rather than flipping it, and park the ball at
				// -1.
				if (location.x <= 0)
				{
					velocity.x = Math.Abs(velocity.x);
					location.x = -1;
				}
				if (location.y <= 0)
				{
					velocity.y = Math.Abs(velocity.y);
					location.y = -1;
				}
				AutoSpeed();
			}
			public void Render(PaintEventArgs e)
			{
				Render(e, 0.0f);
			}
			public void Render(PaintEventArgs e, float opacity)
			{
				// WORKING WITH A NON-EXPLICIT SCALE BITMAP
				Bitmap clone = new Bitmap((int)scaleDiameter, (int)scaleDiameter);
				Matrix transformMatrix = new Matrix();
				transformMatrix.Scale(scaleFactor, scaleFactor, MatrixOrder.Append);
				transformMatrix.RotateAt(angle, new Point((int)scaleDiameter / 2, (int)scaleDiameter / 2), MatrixOrder.Append);
				Graphics graphics = Graphics.FromImage(clone);
				GraphicsPath path = new GraphicsPath();
				path.AddPolygon(new Point[]{	
											   new Point(0,0),
											   new Point(image.Width,0), 
											   new Point(0,image.Height) 
										   });
				path.Transform(transformMatrix);
				PointF[] points = path.PathPoints;
				graphics.DrawImage(image, points);
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// A nonzero opacity blends the powerball, drawn through the same corners, over the
				// sprite at that alpha; Render(e) passes 0 and skips this.
				if (opacity != 0f)
				{
					Bitmap cloneYellow = new Bitmap((int)scaleDiameter, (int)scaleDiameter);
					Graphics graphicsYellow = Graphics.FromImage(cloneYellow);
					Image powerball = bounce2.Properties.Resources.powerball;
					graphicsYellow.DrawImage(powerball, points);
					powerball.Dispose();
					ColorMatrix cm = new ColorMatrix(new float[][]   
												{
													new float[] {1,  0,  0,  0,  0},
													new float[] {0,  1,  0,  0,  0},
													new float[] {0,  0,  1,  0,  0},
													new float[] {0,  0,  0,  opacity,  0},
													new float[] {0,  0,  0,  0,  1}
												});
					ImageAttributes yellowAttributes = new ImageAttributes();
					yellowAttributes.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
					graphics.DrawImage(cloneYellow,
						new Rectangle(0, 0, clone.Width, clone.Height),
						0, 0, clone.Width, clone.Height, GraphicsUnit.Pixel, yellowAttributes);
					yellowAttributes.Dispose();
					graphicsYellow.Dispose();
					cloneYellow.Dispose();
				}
				// The sprite is already scaled, so it is placed unscaled with its top-left at
				// location.
				e.Graphics.DrawImageUnscaled(clone, (int)location.x, (int)location.y);
				path.Dispose();
				graphics.Dispose();
				transformMatrix.Dispose();
				clone.Dispose();
			}
		}
#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BounceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(592, 366);
			this.DoubleBuffered = true;
			this.MinimumSize = new System.Drawing.Size(147, 47);
			this.Name = "BounceForm";
			this.Text = "Bouncing Balls.NET";
			this.ResumeLayout(false);

		}
#endregion
	}
}
