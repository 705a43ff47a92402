/*
 * Draws a short-lived coloured beam from the gun tip at a given X out to the screen border, in the
 * direction of a target point. Initialize picks the colour and extends the aim line to the left,
 * right or top edge. Each Update reports that segment to UFOCollisionObserver until more than
 * LASER_LIFETIME ms have passed since the first update, and then the component disables and hides
 * itself. Draw stretches and rotates one texture along the segment.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    class Laser : DrawableGameComponent {
        private double m_creationTime;
        private bool m_timeSet;
        SpriteBatch m_spriteBatch;
        ContentManager m_contentManager;
        Color m_color;
        Random m_randomizer;
        private Texture2D m_texture;
        Vector2 m_target;
        Vector2 m_actualTarget;
        Vector2 m_gun;
        public Laser(Game game, SpriteBatch SB, ContentManager CM, Random randomizer, float Xpos, Vector2 target)
            : base(game) {
            m_spriteBatch = SB;
            m_contentManager = CM;

            m_randomizer = randomizer;
            m_target = target;
            m_gun = new Vector2(Xpos, Definitions.GUN_TIP_Y);
            Game.Components.Add(this);
        }

        public override void Initialize() {
            m_timeSet = false;
            RandomizeColor();
            CalculateActualTarget();
            base.Initialize();
        }

        protected override void LoadContent() {
            m_texture = m_contentManager.Load<Texture2D>("GFX/laserTexture");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime) {
            if (!m_timeSet) {
                m_creationTime = gameTime.TotalGameTime.TotalMilliseconds;
                m_timeSet = true;
            }
            // Disabling stops further updates and drawing.
            if ((gameTime.TotalGameTime.TotalMilliseconds - m_creationTime) > Definitions.LASER_LIFETIME) {
                Enabled = false;
                Visible = false;
            }
            // The observer receives the full gun-to-border segment, not the clicked point, on each
            // update.
            UFOCollisionObserver.Instance.Notify( m_gun, m_actualTarget );
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            // Origin Vector2.Zero keeps the texture's left edge at the gun tip, the X scale
            // stretches it by the segment length, and the Y scale of 2 sets its thickness factor.
            float rotation = (float)Math.Atan2(m_actualTarget.Y - m_gun.Y, m_actualTarget.X - m_gun.X);
            float length = Vector2.Distance(m_gun, m_actualTarget);
            
            m_spriteBatch.Draw( m_texture, m_gun, null, m_color, rotation, Vector2.Zero, new Vector2(length, 2), SpriteEffects.None, 0 );
            base.Draw(gameTime);
        }

        private void RandomizeColor() {
            // Next(1, 6) returns 1 to 5, so each of the five named colours is equally likely and
            // the default case is not reached with this range.
            switch (m_randomizer.Next(1, 6)) {
                case 1:
                    m_color = Color.Red;
                    break;
                case 2:
                    m_color = Color.Yellow;
                    break;
                case 3:
                    m_color = Color.Blue;
                    break;
                case 4:
                    m_color = Color.Orange;
                    break;
                case 5:
                    m_color = Color.Purple;
                    break;
                default:
                    m_color = Color.Red;
                    break;
            }
        }

        /// <summary>
        /// Example with the gun at (400, 520) and FROM_GUN_TO_TOP at 540: a target at (300, 420)
        /// gives slope 1, and 1*400 &lt; 540, so the beam ends on the left wall at (0, 520 - 400) =
        /// (0, 120). A target at (350, 320) gives slope 4, and 1600 &gt;= 540, so it ends on the
        /// top edge at X = 400 - 0.25*540 = 265.
        /// </summary>
        private void CalculateActualTarget() {
            float rise = m_target.Y - m_gun.Y;
            float run = m_target.X - m_gun.X;
            float slope = rise / run;

            if (run < 0) {// numbers are being decremented toward X = 0;
                if ((Math.Abs(slope) * m_gun.X) < Definitions.FROM_GUN_TO_TOP) {// Hits the left wall before the top wall

                    m_actualTarget.X = 0;
                    m_actualTarget.Y = Definitions.SCREEN_MAX_Y - ( Definitions.SCREEN_MAX_Y - m_gun.Y ) - Math.Abs( slope ) * m_gun.X; 
                } else {// Hits the top wall before the left wall
                    float multiplier = run / rise;
                    m_actualTarget.Y = 0;
                    float distCovered = Math.Abs(multiplier) * Definitions.FROM_GUN_TO_TOP;
                    m_actualTarget.X = m_gun.X - distCovered;
                }
            } else { // numbers are being incremented toward X = max
                if ((Math.Abs(slope) * (Definitions.SCREEN_MAX_X - m_gun.X)) < Definitions.FROM_GUN_TO_TOP) {// Hits the right wall before the top wall

                    m_actualTarget.X = Definitions.SCREEN_MAX_X;
                    m_actualTarget.Y = Definitions.SCREEN_MAX_Y - ( Definitions.SCREEN_MAX_Y  - m_gun.Y ) -  Math.Abs(slope) * ( Definitions.SCREEN_MAX_X - m_gun.X );
                } else {// Hits the top wall before the right wall
                    float multiplier = run / rise;
                    m_actualTarget.Y = 0;
                    float distCovered = Math.Abs(multiplier) * Definitions.FROM_GUN_TO_TOP;
                    m_actualTarget.X = m_gun.X + distCovered;
                }
            }
        }
    }
}
