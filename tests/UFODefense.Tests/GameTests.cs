/*
 * Drives a real Game1 through Play.Run with one iterator script per test. Each `yield return null`
 * hands control back for one game update, and the asserts between updates check the game's private
 * fields through reflection, screen pixels sampled from the display, and input sent with xdotool.
 * Because update and draw timing varies, the scripts wait on conditions in loops rather than
 * counting a fixed number of updates. Helpers at the end read the pad, its x position and the flat
 * colour of a texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace UFODefense.Tests
{
    /// <summary>
    /// One test a job of the game, each a script stepped in Game1's real loop with real input.
    /// </summary>
    public class GameTests
    {
        [Fact]
        public void StartShowsGroundPadAndCrosshairAndKeepsTheThemePlaying()
        {
            Play.Run(Start);
        }

        static IEnumerable Start(Game1 game, Play play)
        {
            play.Mouse(200, 150);
            MissilePad pad = Pad(game);
            while (Play.Get<Vector2>(pad, "m_target") != new Vector2(200, 150)) yield return null;
            // A slow game runs several updates before it draws, so this waits for the Draws
            // counter to change before any pixels are sampled.
            for (int drawn = play.Draws; play.Draws == drawn; ) yield return null;
            Assert.False(game.IsMouseVisible);
            int ground = (int)Definitions.GROUND_Y;
            // The ground starts at the bottom tenth, with integer division: a 480-pixel-high
            // viewport gives 480 / 10 = 48 and puts the ground at 432.
            Assert.Equal(game.GraphicsDevice.Viewport.Height / 10, game.GraphicsDevice.Viewport.Height - ground);
            // The row just above the ground must be black background, and the ground row must show
            // the ground texture's colour.
            Assert.Equal("#000000", play.Pixel(10, ground - 1));
            Assert.Equal(Colour(game, "GFX/ground"), play.Pixel(10, ground));
            Assert.Equal(Colour(game, "GFX/missilepad"), play.Pixel(game.GraphicsDevice.Viewport.Width / 2, ground));
            Assert.Equal(Colour(game, "GFX/crosshair"), play.Pixel(200, 150));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // After Stop, one update later the state must be Playing again, so the game has to
            // restart the theme whenever it is stopped.
            MediaPlayer.Stop();
            yield return null;
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void UfosComeEverySecondFromTheTopAndVanishOnTheGround()
        {
            Play.Run(Ufos);
        }

        static IEnumerable Ufos(Game1 game, Play play)
        {
            // The reflected value is the game's own list, so UFOs added later show up here without
            // reading the field again.
            List<UFO> ufos = Play.Get<List<UFO>>(game, "m_ufos");
            var spawned = new List<double>();
            while (spawned.Count < 3)
            {
                // Skip visits only UFOs that appeared since the last update, so each one is
                // stamped and checked once, at its first sighting, while it is still at Y 0.
                foreach (UFO ufo in ufos.Skip(spawned.Count))
                {
                    spawned.Add(play.Ms);
                    Assert.Equal(0, ufo.location.Y);
                    Assert.InRange(ufo.location.X, 0, Definitions.SCREEN_MAX_X - 1);
                }
                yield return null;
            }
            // Zip pairs each spawn time with the next one. Each gap must be more than 1000 ms and
            // less than 1017 ms: one second, plus at most the lateness of the update that noticed
            // the new UFO.
            Assert.All(spawned.Zip(spawned.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 1000.001, 1017));

            // The first UFO only ever goes down.
            UFO first = ufos[0];
            Assert.True(first.location.Y > 0);
            // y is read again after each check, so each of the ten updates is compared with the
            // one before it.
            for (int i = 0, y = first.location.Y; i < 10; i++, y = first.location.Y)
            {
                yield return null;
                Assert.True(first.location.Y >= y);
            }

            // This top edge puts the UFO's bottom one pixel below where it would rest exactly on
            // the ground line.
            Play.Place(first, 100, Definitions.GROUND_Y - Definitions.UFO_HEIGHT + 1);
            yield return null;
            Rectangle landed = first.location;
            Assert.False(first.Enabled);
            Assert.False(first.Visible);
            Assert.DoesNotContain(first, ufos);
            yield return null;
            // One more update must leave the landed UFO where it was.
            Assert.Equal(landed, first.location);
        }

        [Fact]
        public void AAndDMoveThePadAndCancelOut()
        {
            Play.Run(Move);
        }

        static IEnumerable Move(Game1 game, Play play)
        {
            MissilePad pad = Pad(game);
            play.Mouse(400, 200);
            yield return null;
            Assert.Equal(Definitions.GUN_X, X(pad));

            Play.Xdo("keydown d");
            while (X(pad) == Definitions.GUN_X) yield return null;
            foreach (object step in Moves(pad, play, 1)) yield return step;

            Play.Xdo("keydown a");
            // Starting at NaN forces at least one update, since NaN equals nothing. The loop ends
            // when x stays the same across an update, showing that A and D held together cancel
            // out.
            for (float x = float.NaN; X(pad) != x; x = X(pad)) yield return null;
            foreach (object step in Moves(pad, play, 0)) yield return step;

            Play.Xdo("keyup d");
            // After D is released, this waits until the pad starts to move, and the pad must then
            // go left.
            for (float x = X(pad); X(pad) == x; ) yield return null;
            foreach (object step in Moves(pad, play, -1)) yield return step;
        }

        /// <summary>Checks that over 30 updates the pad moves PAD_SPEED per second in a direction.</summary>
        static IEnumerable Moves(MissilePad pad, Play play, int direction)
        {
            float from = X(pad);
            double since = play.Ms;
            for (int i = 0; i < 30; i++) yield return null;
            // The expected distance comes from game time, not from the update count. If PAD_SPEED
            // were 200 and 500 ms had passed, direction -1 would expect -100, with a tolerance of
            // 0.5.
            Assert.Equal(direction * Definitions.PAD_SPEED * (play.Ms - since) / 1000, X(pad) - from, 0.5);
        }

        [Fact]
        public void ClickFiresALaserThatDestroysTheUfosItCrosses()
        {
            Play.Run(Lasers);
        }

        static IEnumerable Lasers(Game1 game, Play play)
        {
            List<UFO> ufos = Play.Get<List<UFO>>(game, "m_ufos");
            while (ufos.Count < 2) yield return null;
            UFO target = ufos[0], other = ufos[1];

            // At the ground line a held button fires nothing.
            play.Mouse(300, Definitions.GROUND_Y);
            Play.Xdo("mousedown 1");
            // Holding the button for 1.6 s at the ground line must create no Laser component.
            for (double since = play.Ms; play.Ms - since < 1600; ) yield return null;
            Play.Xdo("mouseup 1");
            Assert.Empty(game.Components.OfType<Laser>());

            // Held above it, the button fires once, then again only after GUN_COOLDOWN.
            play.Mouse(300, 150);
            Play.Xdo("mousedown 1");
            var fired = new List<double>();
            while (fired.Count < 2)
            {
                // Both UFOs are placed again before every update so that their own movement never
                // carries them off their marks.
                Play.Place(target, 275, 125);
                Play.Place(other, 500, 150);
                // A shot counts when there are more Laser components than shots recorded so far.
                if (game.Components.OfType<Laser>().Count() > fired.Count) fired.Add(play.Ms);
                yield return null;
            }
            Play.Xdo("mouseup 1");
            Assert.True(fired[1] - fired[0] > Definitions.GUN_COOLDOWN);
            Assert.False(target.Enabled);
            Assert.True(other.Enabled);

            Laser laser = game.Components.OfType<Laser>().First();
            // By now the first laser has stopped drawing. Its stored end point must lie on the
            // top, left or right edge of the screen.
            Assert.False(laser.Visible);
            Vector2 end = Play.Get<Vector2>(laser, "m_actualTarget");
            Assert.True(end.Y == 0 || end.X == 0 || end.X == Definitions.SCREEN_MAX_X);
        }

        [Fact]
        public void SpaceLaunchesAMissileThatDestroysTheFirstUfoItTouches()
        {
            Play.Run(Missiles);
        }

        static IEnumerable Missiles(Game1 game, Play play)
        {
            List<UFO> ufos = Play.Get<List<UFO>>(game, "m_ufos");
            play.Mouse(100, 100);
            while (ufos.Count < 2) yield return null;
            UFO landed = ufos[0], target = ufos[1];
            // A UFO that has landed under the pad is gone and must not stop the missile.
            Play.Place(landed, Definitions.GUN_X - 20, Definitions.GROUND_Y - Definitions.UFO_HEIGHT + 1);
            yield return null;
            Assert.False(landed.Enabled);

            Play.Xdo("keydown space");
            var launched = new List<double>();
            var climbs = new List<Vector2>();
            while (launched.Count < 2)
            {
                // The target is held in the missile's path only while it is alive. Once it is hit,
                // it is left where it is.
                if (target.Enabled) Play.Place(target, Definitions.GUN_X - 25, 150);
                List<Missile> missiles = game.Components.OfType<Missile>().ToList();
                if (missiles.Count > launched.Count) launched.Add(play.Ms);
                // Records the first missile's first four positions to check its start point and
                // its climb.
                if (climbs.Count < 4 && missiles.Count > 0) climbs.Add(Play.Get<Vector2>(missiles[0], "m_position"));
                yield return null;
            }
            Play.Xdo("keyup space");
            Assert.True(launched[1] - launched[0] > Definitions.MISSILE_COOLDOWN);
            Assert.Equal(new Vector2(Definitions.GUN_X, Definitions.GROUND_Y), climbs[0]);
            // Y shrinks as the missile rises, and each rise is larger than the one before, so the
            // missile speeds up.
            Assert.True(climbs[1].Y - climbs[2].Y < climbs[2].Y - climbs[3].Y);
            Assert.False(target.Enabled);
            Assert.False(game.Components.OfType<Missile>().First().Enabled);
        }

        [Fact]
        public void AMissileHitLeavesAnExplosionThatAnimatesAndEnds()
        {
            Play.Run(Explosions);
        }

        static IEnumerable Explosions(Game1 game, Play play)
        {
            List<UFO> ufos = Play.Get<List<UFO>>(game, "m_ufos");
            play.Mouse(100, 100);
            while (ufos.Count < 1) yield return null;
            UFO target = ufos[0];
            Play.Xdo("keydown space");
            // The target is held in the missile's path at height 250 until an explosion component
            // exists.
            while (!game.Components.OfType<Explosion>().Any())
            {
                Play.Place(target, Definitions.GUN_X - 25, 250);
                yield return null;
            }
            Play.Xdo("keyup space");
            Explosion explosion = game.Components.OfType<Explosion>().Single();
            Vector2 at = Play.Get<Vector2>(explosion, "m_position");
            // The explosion must appear exactly where the missile was when it hit.
            Assert.Equal(at, Play.Get<Vector2>(game.Components.OfType<Missile>().Single(), "m_position"));

            var frames = new List<int>();
            double since = play.Ms;
            while (explosion.Enabled)
            {
                yield return null;
                int frame = Play.Get<int>(explosion, "m_frame");
                // Only changes of frame are recorded, so frames that last several updates are
                // counted once.
                if (frames.Count == 0 || frames.Last() != frame) frames.Add(frame);
                // Frames count from 0, so frame 5 must show the texture named explosionF6.
                if (frame == 5 && explosion.Visible)
                    Assert.Equal(Colour(game, "GFX/explosionF6"), play.Pixel((int)at.X, (int)at.Y));
            }
            // The frames must be 0 up to EXPLOSION_FRAMES - 1, each once and in order.
            Assert.Equal(Enumerable.Range(0, Definitions.EXPLOSION_FRAMES), frames);
            Assert.InRange(play.Ms - since, Definitions.EXPLOSION_LIFETIME, Definitions.EXPLOSION_LIFETIME + 50);
            Assert.False(explosion.Visible);
            // Runs ten more updates with the explosion disabled before the script ends.
            for (int i = 0; i < 10; i++) yield return null;
        }

        static MissilePad Pad(Game1 game) => Play.Get<MissilePad>(game, "m_missilepad");

        static float X(MissilePad pad) => Play.Get<float>(pad, "m_posX");

        /// <summary>The flat colour of a placeholder texture, as #RRGGBB.</summary>
        static string Colour(Game1 game, string asset)
        {
            var pixel = new Color[1];
            // Reads only the top-left texel, since placeholder textures are one flat colour. The
            // format matches Play.Pixel's so the two strings can be compared.
            game.Content.Load<Texture2D>(asset).GetData(0, new Rectangle(0, 0, 1, 1), pixel, 0, 1);
            return $"#{pixel[0].R:X2}{pixel[0].G:X2}{pixel[0].B:X2}";
        }
    }
}
