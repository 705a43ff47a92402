using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UFODefense.Tests
{
    /// <summary>
    /// Runs Game1 in its real loop (Game.Run) under the X display and steps a test's script once
    /// per update, before the game's own components. Real input comes from xdotool.
    /// </summary>
    sealed class Play : DrawableGameComponent
    {
        const int MAX_UPDATES = 900;
        readonly IEnumerator m_script;
        Exception m_failure;
        bool m_done;
        int m_updates;

        public GameTime Time { get; private set; }

        /// <summary>Draws so far; a slow game runs several updates before it draws.</summary>
        public int Draws { get; private set; }

        Play(Game1 game, Func<Game1, Play, IEnumerable> script) : base(game)
        {
            m_script = script(game, this).GetEnumerator();
            game.Components.Add(this);
        }

        public static void Run(Func<Game1, Play, IEnumerable> script)
        {
            // The observer is one per process; the previous game's UFOs must not linger in it.
            typeof(UFOCollisionObserver).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Play play;
            using (var game = new Game1())
            {
                play = new Play(game, script);
                try { game.Run(); }
                finally { Xdo("keyup a keyup d keyup space mouseup 1"); }
            }
            // MonoGame deletes a disposed game's GL context in the next game's loop, after its
            // display is gone, which crashes; the context went with the display already.
            ((IList)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            if (play.m_failure != null) throw new Exception("script failed", play.m_failure);
            Assert.True(play.m_done, "the script did not finish within " + MAX_UPDATES + " updates");
        }

        public override void Update(GameTime gameTime)
        {
            Time = gameTime;
            // The window is shown after the first update; input sent before that misses it.
            if (m_updates++ == 0) return;
            try
            {
                m_done = !m_script.MoveNext();
            }
            catch (Exception e)
            {
                m_failure = e;
            }
            if (m_done || m_failure != null || m_updates > MAX_UPDATES) Game.Exit();
        }

        public override void Draw(GameTime gameTime) => Draws++;

        public double Ms => Time.TotalGameTime.TotalMilliseconds;

        /// <summary>Moves the pointer to a point of the game's window.</summary>
        public void Mouse(float x, float y)
        {
            Rectangle window = Game.Window.ClientBounds;
            Xdo($"mousemove {window.X + (int)x} {window.Y + (int)y}");
        }

        /// <summary>The colour on screen at a point of the game's window, as #RRGGBB.</summary>
        public string Pixel(int x, int y)
        {
            Rectangle window = Game.Window.ClientBounds;
            string text = Command("import", $"-window root -crop 1x1+{window.X + x}+{window.Y + y} -depth 8 txt:-");
            return text.Substring(text.LastIndexOf('#'), 7);
        }

        public static void Xdo(string arguments) => Command("xdotool", arguments);

        static string Command(string file, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>Moves a UFO so that its top-left corner stands at (x, y).</summary>
        public static void Place(UFO ufo, float x, float y)
        {
            Set(ufo, "m_Xlocation", x);
            Set(ufo, "m_Ylocation", y);
            Set(ufo, "m_location", new Rectangle((int)x, (int)y, Definitions.UFO_WIDTH, Definitions.UFO_HEIGHT));
        }

        public static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        public static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }
}
