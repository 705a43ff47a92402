/*
 * Plays a short sprite animation centred on a point. Ten frame textures and a sound are loaded,
 * the sound starts on the first update, and the frame shown is picked from the time elapsed since
 * then. Once EXPLOSION_LIFETIME ms have passed, the component disables and hides itself, so the
 * game stops updating and drawing it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    /// <summary>
    /// Animated explosion, created by a missile where it hits a UFO. Like the other components it
    /// adds itself to Game.Components, so the game drives its Initialize, LoadContent, Update and
    /// Draw.
    /// </summary>
    class Explosion : DrawableGameComponent {
        SpriteBatch m_spriteBatch;
        ContentManager m_contentManager;
        Texture2D[] m_explosionFrames;
        Vector2 m_position;
        /// <summary>
        /// Taken on the first Update rather than in the constructor, because only Update receives a
        /// GameTime; m_timeSet makes that capture happen once.
        /// </summary>
        private float m_creationTime;
        private bool m_timeSet;
        private SoundEffect m_explosionS;
        private float m_radius;
        private int m_frame;
        public Explosion(Game game, SpriteBatch SB, ContentManager CM, Vector2 position)
            : base(game) {
            m_spriteBatch = SB;
            m_contentManager = CM;
            m_position = position;
            Game.Components.Add(this);
        }

        public override void Initialize() {
            // One slot per explosionF texture.
            m_explosionFrames = new Texture2D[Definitions.EXPLOSION_FRAMES];
            m_timeSet = false;
            base.Initialize();
        }

        protected override void LoadContent() {
            m_explosionFrames[0] = m_contentManager.Load<Texture2D>("GFX/explosionF1");
            m_explosionFrames[1] = m_contentManager.Load<Texture2D>("GFX/explosionF2");
            m_explosionFrames[2] = m_contentManager.Load<Texture2D>("GFX/explosionF3");
            m_explosionFrames[3] = m_contentManager.Load<Texture2D>("GFX/explosionF4");
            m_explosionFrames[4] = m_contentManager.Load<Texture2D>("GFX/explosionF5");
            m_explosionFrames[5] = m_contentManager.Load<Texture2D>("GFX/explosionF6");
            m_explosionFrames[6] = m_contentManager.Load<Texture2D>("GFX/explosionF7");
            m_explosionFrames[7] = m_contentManager.Load<Texture2D>("GFX/explosionF8");
            m_explosionFrames[8] = m_contentManager.Load<Texture2D>("GFX/explosionF9");
            m_explosionFrames[9] = m_contentManager.Load<Texture2D>("GFX/explosionF10");
            m_explosionS = m_contentManager.Load<SoundEffect>("SFX/explosion");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime) {
            float gtime = (float)gameTime.TotalGameTime.TotalMilliseconds;
            if (!m_timeSet) {
                m_creationTime = gtime;
                m_timeSet = true;
                // Playing here ties the sound to the first update the explosion actually receives.
                m_explosionS.Play();
            }
            float timeDiff = gtime - m_creationTime;
            // Ends before the frame index reaches EXPLOSION_FRAMES.
            if (timeDiff >= Definitions.EXPLOSION_LIFETIME) {
                Enabled = false;
                Visible = false;
                return;
            }
            // Each frame lasts 100 ms, which is EXPLOSION_LIFETIME / EXPLOSION_FRAMES; for
            // example, a timeDiff of 950 gives frame 9, the last one, and a timeDiff of 1000 has
            // already returned above.
            m_frame = (int)Math.Floor(timeDiff / 100);
            // Draw uses half the frame width to shift the top-left corner so the texture is
            // centred on m_position; a 64-pixel frame is drawn from 32 pixels up and to the left.
            m_radius = m_explosionFrames[m_frame].Width / 2;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            m_spriteBatch.Draw(m_explosionFrames[m_frame], new Vector2(m_position.X - m_radius, m_position.Y - m_radius), Color.White);
            base.Draw(gameTime);
        }
    }
}
