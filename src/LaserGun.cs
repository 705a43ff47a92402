/*
 * Follows the mouse with a crosshair and plays the laser sound when the left button is held, the
 * cooldown has passed and the cursor is above the ground line. No beam component is created here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    class LaserGun : DrawableGameComponent {
        private Vector2 m_target;
        private double m_lastShotTime;
        SpriteBatch m_spriteBatch;
        ContentManager m_contentManager;
        SoundEffect m_laserS;
        Texture2D m_crosshairT;
        Laser m_laser;
        Random m_randomizer;
        public LaserGun(Game game, SpriteBatch SB, ContentManager CM, Random randomizer) :
            base(game) {
                m_spriteBatch = SB;
                m_contentManager = CM;
                m_randomizer = randomizer;
                Game.Components.Add(this);
            }

        public override void Initialize() {
            // Starting at -GUN_COOLDOWN means that at game time t the gap is t + 1500, which
            // passes the strict > test once t is above 0.
            m_lastShotTime = -(Definitions.GUN_COOLDOWN);
            m_target.X = Microsoft.Xna.Framework.Input.Mouse.GetState().X;
            m_target.Y = Microsoft.Xna.Framework.Input.Mouse.GetState().Y;
            base.Initialize();
        }

        protected override void LoadContent() {
            m_laserS = m_contentManager.Load<SoundEffect>("SFX/laser");
            m_crosshairT = m_contentManager.Load<Texture2D>("GFX/crosshair");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime) {
            MouseState mouseState = Mouse.GetState();
            m_target.X = mouseState.X;
            m_target.Y = mouseState.Y;
            if (mouseState.LeftButton == ButtonState.Pressed) {
                // A shot is allowed only when more than 1500 ms have passed, so holding the button
                // fires again on the first update after that.
                if (((gameTime.TotalGameTime.TotalMilliseconds - m_lastShotTime) > Definitions.GUN_COOLDOWN)
                    && (m_target.Y < Definitions.GROUND_Y)) {
                    m_lastShotTime = gameTime.TotalGameTime.TotalMilliseconds;
                    // Play the sound HERE
                    m_laserS.Play();
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            // Offsetting by half the texture size centres the crosshair on the cursor.
            Rectangle crosshairRect = new Rectangle((int)(m_target.X - m_crosshairT.Width / 2),
                (int)(m_target.Y - m_crosshairT.Height / 2), m_crosshairT.Width, m_crosshairT.Height);
            
            m_spriteBatch.Draw(m_crosshairT, crosshairRect, Color.White);
            base.Draw(gameTime);
        }
    }
}
