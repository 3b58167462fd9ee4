using System;
using System.Reflection;
using System.Windows.Forms;
using bounce2;
using Xunit;

public class BounceFormTests
{
    private class Form : BounceForm
    {
        public void Type(string text)
        {
            foreach (char c in text)
            {
                OnKeyPress(new KeyPressEventArgs(c));
            }
        }

        public Ball this[string name] => (Ball)typeof(BounceForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
    }

    [Fact]
    public void StopAndGoHaltAndRestartTheYellowBall()
    {
        using (Form form = new Form())
        {
            form.Type("stop\r");
            Vector2 stopped = form["yellowBall"].location;
            form.BounceLoop(null, EventArgs.Empty);
            Assert.Equal(stopped, form["yellowBall"].location);
            form.Type("go\r");
            form.BounceLoop(null, EventArgs.Empty);
            Assert.NotEqual(stopped, form["yellowBall"].location);
        }
    }

    [Fact]
    public void CollisionShowsPowAndTurnsTheBalls()
    {
        using (Form form = new Form())
        {
            form["magentaBall"].location = new Vector2(100, 100);
            form["magentaBall"].velocity = new Vector2(3.5f, 3.5f);
            form["yellowBall"].location = new Vector2(160, 160);
            form["yellowBall"].velocity = new Vector2(-5.5f, -4.8f);
            form.BounceLoop(null, EventArgs.Empty);
            Assert.Equal(1f, typeof(BounceForm).GetField("powOpacity", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
            Assert.True(form["magentaBall"].velocity.x < 0 || form["yellowBall"].velocity.x > 0);
        }
    }

    [Fact]
    public void SmallBallAboveTheBigBallsCentreLineIsTurnedUp()
    {
        using (Form form = new Form())
        {
            BounceForm.Ball big = form["yellowBall"], small = form["magentaBall"];
            big.SetImage(bounce2.Properties.Resources.powerball);
            big.location = new Vector2(100, 100);
            big.velocity = new Vector2(0, 0);
            big.AutoSpeed();
            float sa = big.scaleDiameter / 2, sb = small.scaleDiameter / 2;
            small.location = new Vector2(100 + sa + 0.95f * (sa + sb) - sb, 100 + sa - 3 - sb);
            small.velocity = new Vector2(0, 1);
            small.AutoSpeed();
            form.BounceLoop(null, EventArgs.Empty);
            Assert.True(small.velocity.y < 0);
        }
    }
}
