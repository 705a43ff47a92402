/*
 * Holds tuning constants and, through its constructor, static screen measurements that the other
 * components read, so an instance has to be built from the viewport before those components use
 * them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace UFODefense {
    public class Definitions {
        public const int UFO_SPAWN_INTERVAL = 1000;

        public const float SCREEN_MIN_Y = 0;
        public const float SCREEN_MIN_X = 0;

        public const int UFO_MIN_SPEED = 1;
        public const int UFO_MAX_SPEED = 5;
        public const float UFO_SPEED_FACTOR = 3;
        public const int UFO_WIDTH = 50;
        public const int UFO_HEIGHT = 50;

        public const int GUN_COOLDOWN = 1500;
        /// <summary>
        /// 1500 / 5 gives 300 ms of beam per shot.
        /// </summary>
        public const int LASER_LIFETIME = GUN_COOLDOWN / 5;

        public const Keys KEY_LEFT = Keys.A;
        public const Keys KEY_RIGHT = Keys.D;
        public const Keys KEY_FIRE = Keys.Space;

        public const float PAD_SPEED = 300f;
        
        public const int MISSILE_COOLDOWN = 3000;
        public const float MISSILE_BASE_SPEED = 5f;
        public const float MISSILE_BIG_FLAME_TIME = 1f;

        public const float STRAIGHT_ANGLE_IN_RADIANS = (float)Math.PI / 2;

        public const int EXPLOSION_LIFETIME = 1000;
        public const int EXPLOSION_FRAMES = 10;

        Viewport m_viewPort;
        public static float GROUND_Y;
        public static float SCREEN_MAX_Y;
        public static float SCREEN_MAX_X;
        public static float GUN_X;
        public static float GUN_Y;
        public static float GUN_TIP_Y;
        public static float FROM_GUN_TO_TOP;
        public static float FROM_GUN_TO_SIDE;
        /// <summary>
        /// Viewport sizes are ints, so the halves and tenths are integer divisions; an 800x600
        /// viewport gives GROUND_Y 540, GUN_X 400, FROM_GUN_TO_TOP 540 and FROM_GUN_TO_SIDE 400.
        /// </summary>
        public Definitions(Viewport vp) {
            m_viewPort = vp;
            SCREEN_MAX_Y = m_viewPort.Height;
            SCREEN_MAX_X = m_viewPort.Width;
            GROUND_Y = m_viewPort.Height - ( m_viewPort.Height / 10 );
            GUN_X = m_viewPort.Width / 2;
            GUN_Y = GROUND_Y;
            // Starts at ground level; MissilePad.LoadContent subtracts half the pad height so that
            // lasers begin at the pad's top.
            GUN_TIP_Y = GUN_Y;
            // This equals GUN_Y, the distance from the gun up to Y = 0.
            FROM_GUN_TO_TOP = m_viewPort.Height - (m_viewPort.Height - GUN_Y);
            FROM_GUN_TO_SIDE = m_viewPort.Width / 2;
        }
    }
}
