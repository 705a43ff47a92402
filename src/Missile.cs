/*
 * Each update moves the sprite up by a step that grows with the time since its first update,
 * rebuilds its collision rectangle around the new centre, and asks UFOCollisionObserver whether
 * that rectangle hits a UFO.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    /// <summary>
    /// Missile rising from the ground at the pad's X. It leaves an explosion and disables itself
    /// when the collision observer reports a hit, and disables itself when it leaves the top of
    /// the screen.
    /// </summary>
    class Missile : DrawableGameComponent {
        SpriteBatch m_spriteBatch;
        ContentManager m_contentManager;

        Texture2D m_texture;

        float m_launchTime;
        bool m_timeSet;
        Rectangle m_missRect;
        Vector2 m_position;

        public Missile(Game game, SpriteBatch SB, ContentManager CM, int Xpos) :
            base(game) {
                m_spriteBatch = SB;
                m_contentManager = CM;
                m_position.X = Xpos;
                Game.Components.Add(this);
            }

        public override void Initialize() {
            m_position.Y = Definitions.GROUND_Y;
            m_timeSet = false;
            base.Initialize();
            // The size is copied after base.Initialize because DrawableGameComponent.Initialize
            // calls LoadContent, which is where m_texture is loaded; reading Width any earlier
            // would find no texture.
            m_missRect.Width = m_texture.Width;
            m_missRect.Height = m_texture.Height;
        }

        protected override void LoadContent() {
            m_texture = m_contentManager.Load<Texture2D>("GFX/missile1");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime) {
            if (!m_timeSet) {
                m_launchTime = (float)gameTime.TotalGameTime.TotalSeconds;
                m_timeSet = true;
            }
            // The step per update is MISSILE_BASE_SPEED times the seconds since launch, so the
            // missile speeds up: it moves 0 on the first update, about 5 px per update after 1 s
            // and 10 px per update after 2 s.
            m_position.Y -= (float)(Definitions.MISSILE_BASE_SPEED * (gameTime.TotalGameTime.TotalSeconds - m_launchTime));
            // The rectangle is centred on m_position, and the Explosion is created at that same
            // centre.
            m_missRect.X = (int)(m_position.X - m_texture.Width / 2);
            m_missRect.Y = (int)(m_position.Y - m_texture.Height / 2);
            if (UFOCollisionObserver.Instance.Notify(m_missRect)) {
                new Explosion(Game, m_spriteBatch, m_contentManager, m_position);
                Enabled = false;
                Visible = false;
            }
            else if (m_missRect.Bottom < Definitions.SCREEN_MIN_Y) {
                Enabled = false;
                Visible = false;
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            m_spriteBatch.Draw(m_texture, m_missRect, Color.White);
            base.Draw(gameTime);
        }
    }
}
