/*
 * Runs the player's launcher. The pad slides along the ground under A and D, Space launches a
 * Missile from the pad's X, and a left click above the ground plays the laser sound and creates a
 * Laser from the pad toward the cursor. The two weapons have separate cooldowns measured in game
 * milliseconds. The crosshair is drawn at the cursor and the pad texture is drawn centred on
 * (m_posX, GUN_Y).
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    class MissilePad : DrawableGameComponent {
        private float m_posX;
        SpriteBatch m_spriteBatch;
        ContentManager m_contentManager;

        SoundEffect m_launchS;

        float m_lastLaunch;
        
        Texture2D m_launcherT;
        Missile m_missile;

        Vector2 m_target;
        private double m_lastShotTime;
        SoundEffect m_laserS;
        Texture2D m_crosshairT;
        Laser m_laser;
        Random m_randomizer;
        public MissilePad(Game game, SpriteBatch SB, ContentManager CM, Random randomizer) :
            base(game) {
                m_spriteBatch = SB;
                m_contentManager = CM;
                m_randomizer = randomizer;
                Game.Components.Add(this);
            }

        public override void Initialize() {
            m_posX = Definitions.GUN_X;
            // As with m_lastShotTime, the negative start lets the first launch through once game
            // time is above 0; after that, launches need more than 3000 ms between them.
            m_lastLaunch = -Definitions.MISSILE_COOLDOWN;
            m_lastShotTime = -(Definitions.GUN_COOLDOWN);
            m_target.X = Microsoft.Xna.Framework.Input.Mouse.GetState().X;
            m_target.Y = Microsoft.Xna.Framework.Input.Mouse.GetState().Y;
            base.Initialize();
        }

        protected override void LoadContent() {
            m_launchS = m_contentManager.Load<SoundEffect>("SFX/launch");
            m_launcherT = m_contentManager.Load<Texture2D>("GFX/missilepad");
            // This changes the shared static, so every Laser built afterwards starts half a pad
            // height above GUN_Y, at the top of the pad sprite; each call to LoadContent subtracts
            // the amount again.
            Definitions.GUN_TIP_Y -= m_launcherT.Height / 2;
            m_laserS = m_contentManager.Load<SoundEffect>("SFX/laser");
            m_crosshairT = m_contentManager.Load<Texture2D>("GFX/crosshair");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime) {
            MouseState mouseState = Mouse.GetState();
            m_target.X = mouseState.X;
            m_target.Y = mouseState.Y;
            if (mouseState.LeftButton == ButtonState.Pressed) {
                if (((gameTime.TotalGameTime.TotalMilliseconds - m_lastShotTime) > Definitions.GUN_COOLDOWN)
                    && (m_target.Y < Definitions.GROUND_Y)) {
                    m_lastShotTime = gameTime.TotalGameTime.TotalMilliseconds;
                    // Play the sound HERE
                    m_laserS.Play();
                    // The Laser receives the pad's current X and a copy of the cursor point, so
                    // later pad or mouse movement does not change this beam.
                    m_laser = new Laser(Game, m_spriteBatch, m_contentManager, m_randomizer, m_posX, m_target);
                }
            }

            KeyboardState kbs = Keyboard.GetState();
            var pressedKeys = kbs.GetPressedKeys();
            foreach (Keys key in pressedKeys) {
                // Movement is scaled by frame time: at 300 px/s, a 1/60 s frame moves the pad 5
                // pixels.
                if (key == Definitions.KEY_LEFT) m_posX -= Definitions.PAD_SPEED * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (key == Definitions.KEY_RIGHT) m_posX += Definitions.PAD_SPEED * (float)gameTime.ElapsedGameTime.TotalSeconds;
                else if (key == Definitions.KEY_FIRE && gameTime.TotalGameTime.TotalMilliseconds - m_lastLaunch > Definitions.MISSILE_COOLDOWN) {
                    m_launchS.Play();
                    m_lastLaunch = (float)gameTime.TotalGameTime.TotalMilliseconds;
                    // The X is truncated to an int for the Missile constructor, so 402.7 becomes
                    // 402.
                    m_missile = new Missile(Game, m_spriteBatch, m_contentManager, (int)m_posX);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            Rectangle crosshairRect = new Rectangle((int)(m_target.X - m_crosshairT.Width / 2),
                (int)(m_target.Y - m_crosshairT.Height / 2), m_crosshairT.Width, m_crosshairT.Height);
            m_spriteBatch.Draw(m_crosshairT, crosshairRect, Color.White);
            Rectangle launcherRect = new Rectangle((int)(m_posX - m_launcherT.Width / 2), (int)(Definitions.GUN_Y - m_launcherT.Height / 2), m_launcherT.Width, m_launcherT.Height);
            m_spriteBatch.Draw(m_launcherT, launcherRect, Color.White);
            base.Draw(gameTime);
        }
    }
}
