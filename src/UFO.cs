/*
 * Flies a UFO sprite down the screen in straight legs. It starts at a random X on the top edge,
 * picks a random point at or below its current top, and moves toward it by fixed steps on each
 * update until that point falls inside its rectangle, then picks another. Touching the ground
 * rectangle disables and hides it, and so does Destroy.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    class UFO : DrawableGameComponent {
        Rectangle m_location;//this is the photo of the UFO, so that it can be drawn, and moved.
        /// <summary>
        /// Rectangle is a struct, so callers get a copy and cannot move the UFO through it.
        /// </summary>
        public Rectangle location {
            get { return m_location; }
        }
        Rectangle m_ground;
        Random m_randomizer;
        float m_Xlocation;
        /// <summary>
        /// Float positions keep fractional movement that stepping the int rectangle alone would
        /// lose; the rectangle is refreshed from them on each update.
        /// </summary>
        float m_Ylocation;
        float m_speed;
        float m_Xspeed;//this is the speed that the UFO is moving along the x axis
        float m_Yspeed;//this is the speed that the UFO is moving along the y axis
        Vector2 m_target;
        Texture2D m_texture;
        SpriteBatch m_spriteBatch;
        ContentManager m_contentManager;

        public UFO(Game game, SpriteBatch SB, ContentManager CM, Rectangle ground, Random randomizer)
            : base(game) {
            m_spriteBatch = SB;
            m_contentManager = CM;
            m_ground = ground;
            m_randomizer = randomizer;
            Game.Components.Add(this);//this ensures that I don't have to add it from the game manually;
        }
        public override void Initialize() {
            int minY = 0;
            int minX = 0;
            // Next's upper bound is exclusive, so the start X is 0 to SCREEN_MAX_X - 1; Update
            // later limits it to at most SCREEN_MAX_X - UFO_WIDTH.
            int startLocationX = RandomNumber(minX, (int)Definitions.SCREEN_MAX_X);
            m_Xlocation = startLocationX;
            m_Ylocation = minY;
            m_location = new Rectangle(startLocationX, minY, Definitions.UFO_WIDTH, Definitions.UFO_HEIGHT);
            m_speed = Definitions.UFO_MIN_SPEED;
            // m_location must be set before this call, because NewTarget and CalculateSpeeds read
            // its position.
            NewTarget();
            base.Initialize();
        }
        protected override void LoadContent() {
            m_texture = m_contentManager.Load<Texture2D>("GFX/UFO1");
            base.LoadContent();
        }
        public override void Update(GameTime gameTime) {
            if (m_location.Intersects(m_ground)) {
                Enabled = false;
                Visible = false;
            }
            if (m_location.Contains((int)m_target.X, (int)m_target.Y)) {
                NewTarget();
            }
            // The steps are per update, not per second; when the UFO's X equals the target's X, it
            // moves right.
            if (m_Xlocation > m_target.X) m_Xlocation -= Definitions.UFO_SPEED_FACTOR * m_Xspeed;
            else m_Xlocation += Definitions.UFO_SPEED_FACTOR * m_Xspeed;

            if (m_Ylocation > m_target.Y) m_Ylocation -= Definitions.UFO_SPEED_FACTOR * m_Yspeed;
            else m_Ylocation += Definitions.UFO_SPEED_FACTOR * m_Yspeed;

            float maxX = Definitions.SCREEN_MAX_X - Definitions.UFO_WIDTH;
            if (m_Xlocation > maxX) m_Xlocation = maxX;

            

            m_location.X = (int)m_Xlocation;
            m_location.Y = (int)m_Ylocation;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            m_spriteBatch.Draw(m_texture, m_location, Color.White);
            base.Draw(gameTime);
        }

        int RandomNumber(int min, int max) {
            return m_randomizer.Next(min, max);
        }

        void CalculateSpeeds() {
            // Example: dX 30 and dY 40 give a hypotenuse of 50, so with m_speed 1 the speeds are
            // 0.6 and 0.8, and Update moves 1.8 and 2.4 pixels per update after the factor of 3.
            float dX = Math.Abs(m_target.X - m_location.X);
            float dY = Math.Abs(m_target.Y - m_location.Y);
            float hypoteneuse = (float)Math.Sqrt(dX * dX + dY * dY); // For this I need to know the value of a2+b2=c2, I'm using c2
            m_Xspeed = dX / hypoteneuse * m_speed;
            m_Yspeed = dY / hypoteneuse * m_speed;

        }

        void NewTarget() {

            // The lower bound is the UFO's current top, so each new target lies at or below it.
            int targetLocationY = RandomNumber(m_location.Y, (int)Definitions.SCREEN_MAX_Y);
            int targetLocationX = RandomNumber(0, (int)Definitions.SCREEN_MAX_X);
            m_target.X = targetLocationX;
            m_target.Y = targetLocationY;
            CalculateSpeeds();
        }

        public void Destroy() {
            Enabled = false;
            Visible = false;
        }

    }
}
