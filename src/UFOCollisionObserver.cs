using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UFODefense
{
    /// <summary>
    /// This class is a Singleton that checks
    /// UFO textures collisions when a bullet is shot
    /// </summary>
    class UFOCollisionObserver
    {
        //static UFOCollisionObserver object
        static UFOCollisionObserver m_instance;
        //static property for access
        public static UFOCollisionObserver Instance
        {
            get
            {
                // Created on first access, so every caller shares one list of observed UFOs.
                if(m_instance == null)
                    m_instance = new UFOCollisionObserver();

                return m_instance;
            }
        }

        //list of UFOs
        List<UFO> m_observers;

        /// <summary>
        /// A method that is called by a UFO when they need to add themselves
        /// observe collisions with bullets
        /// </summary>
        /// <param name="ufo">UFO object to observe</param>
        public void AttachUFO(UFO ufo)
        {
            // No duplicate check is made; Game1 attaches each UFO once, right after creating it.
            m_observers.Add(ufo);
        }

        //private Construcotr
        private UFOCollisionObserver()
        {
            // The list starts empty, so a Notify before any UFO is attached hits nothing and the
            // rectangle overload returns false.
            m_observers = new List<UFO>();
        }

        /// <summary>
        /// Notification from the LaserGun class to tell the UFOs what the location of the bullets are
        /// </summary>
        /// <param name="lineStart">Bullet start location</param>
        /// <param name="lineEnd">Bullet destination location</param>
        public void Notify(Vector2 lineStart, Vector2 lineEnd)
        {
            //iterate through every UFO
            for(int i = m_observers.Count - 1; i >= 0; i--)
            {
                //fancy stuff here: 
                //if the line intersects the rectangle around the UFO texture
                if(LineIntersectRectangle(lineStart, lineEnd, m_observers[i].location))
                {
                    //destroy the ufo
                    m_observers[i].Destroy();

                    //remove the UFO from the list (since it is no longer necessary to observe)
                    m_observers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Notifies the UFOs about rectangle collision
        /// </summary>
        /// <param name="rectangle">Explosion rectangle from missiles</param>
        /// <returns></returns>
        public bool Notify(Rectangle rectangle)
        {
            //iterate through all UFOs
            for (int i = m_observers.Count - 1; i >= 0; i--)
            {
                //if the rectangle collides with the rectangle of a ufo still in play (a landed one is disabled)
                if (m_observers[i].Enabled && rectangle.Intersects(m_observers[i].location))
                {
                    //destroy the UFO
                    m_observers[i].Destroy();
                    //remove the UFO from the observer list
                    m_observers.RemoveAt(i);
                    //return true to indicate that the rectangle collided and the UFO has been removed from the game
                    return true;
                }
            }

            //return false if there's no collision
            return false;
        }

        /// <summary>
        /// Returns true or false if a line collides with a rectangle
        /// </summary>
        /// <param name="lineStart">Bullet start position</param>
        /// <param name="lineEnd">Bullet end position</param>
        /// <param name="rectangle">Rectangle around the UFO sprite</param>
        /// <returns></returns>
        private bool LineRectangleCollision(Vector2 lineStart, Vector2 lineEnd, Rectangle rectangle)
        {
            //rectangle's top-left position
            Vector2 topLeft = new Vector2(rectangle.X, rectangle.Y);
            //rectangle's top-right position (top-left X + width of rectangle = the top right X pos, top-left Y = top right Y pos
            Vector2 topRight = new Vector2(rectangle.X + rectangle.Width, rectangle.Y);
            //rectangle's bottom-left position (top-left X = bottom-left X, toplLeft Y + height of rectangle = bottom left Y)
            Vector2 bottomLeft = new Vector2(rectangle.X, rectangle.Y + rectangle.Height);
            //rectangle's bottom-right corner = top-right X = bottom right x, bottom left Y = bottom righy Y
            Vector2 bottomRight = new Vector2(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);

            //is the line from the topLeft to topRight of the ufo rectangle colliding with the bullet?
            if(LineLineCollision(lineStart, lineEnd, topLeft, topRight))
                return true;
            //else is the line from the topLeft to bottomLeft of the ufo rectangle colliding with the bullet?
            if (LineLineCollision(lineStart, lineEnd, topLeft, bottomLeft))
                return true;
            //else is the line from the topRight to bottomRight of the ufo rectangle colliding with the bullet?
            if (LineLineCollision(lineStart, lineEnd, topRight, bottomRight))
                return true;
            //else is the line from the bottomLeft to bottomRight of the ufo rectangle colliding with the bullet?
            if (LineLineCollision(lineStart, lineEnd, bottomLeft, bottomRight))
                return true;

            // A segment lying wholly inside the rectangle crosses none of the four edges and also
            // ends here.
            return false;
        }

        /// <summary>
        /// Checks if two lines intersect
        /// </summary>
        /// <param name="a1">Line A start</param>
        /// <param name="a2">Line A end</param>
        /// <param name="b1">Line B start</param>
        /// <param name="b2">Line B end</param>
        /// <returns></returns>
        private bool LineLineCollision(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
        {
            Vector2 lineAV = new Vector2();
            Vector2 lineBV = new Vector2();
            Vector2 lineAB = new Vector2();
            Vector2 lineResult = Vector2.Zero;
            float lineS;

            // Segment A is a1 + r*AV and segment B is b1 + s*BV for r and s in [0, 1].
            lineAV = a2 - a1;
            lineBV = b2 - b1;

            // The 2D cross product of the two directions. Zero means the lines are parallel or
            // collinear, or a segment has zero length. Returning false here also avoids dividing
            // by zero below, so overlapping collinear segments never count as a hit.
            float lineCross = (lineAV.X * lineBV.Y) - (lineAV.Y * lineBV.X);
            if(lineCross == 0)
            {
                return false;
            }

            lineAB = b1 - a1;

            float lineR = (lineAB.X * lineBV.Y - lineAB.Y * lineBV.X) / lineCross;
            if(lineR < 0 || lineR > 1)
            {
                return false;
            }

            // The same fraction along B. Both bounds are inclusive, so touching an endpoint counts.
            lineS = (lineAB.X * lineAV.Y - lineAB.Y * lineAV.X) / lineCross;
            if(lineS < 0 || lineS > 1)
            {
                return false;
            }

            // This is the crossing point.
            lineResult = a1 + lineR * lineAV;
            return true;
        }

        /// <summary>
        /// A method that checks if a line intersects a rectangle
        /// </summary>
        /// <param name="lineStart">Line start</param>
        /// <param name="lineEnd">Line end</param>
        /// <param name="rectangle">Rectangle around the UFO to check if bullet collides with it</param>
        /// <returns></returns>
        private bool LineIntersectRectangle(Vector2 lineStart, Vector2 lineEnd, Rectangle rectangle)
        {
            //rectangle equations
            float rectLeft = rectangle.X;
            float rectTop = rectangle.Y;
            float rectRight = rectangle.X + rectangle.Width;
            float rectBottom = rectangle.Y + rectangle.Height;

            //line start and end
            float x1 = lineStart.X;
            float y1 = lineStart.Y;
            float x2 = lineEnd.X;
            float y2 = lineEnd.Y;

            //line start
            float minx = x1;
            // The segment's x range is ordered, then clipped to the rectangle. The y range of the
            // line over that clipped x range is then clipped the same way, and any overlap left
            // means a hit.
            float maxx = x2;

            //line X end is lesser than start, yeah this doesn't make sense (you will see later)
            if(x1 > x2)
            {
                //well, switch the X ends
                minx = x2;
                maxx = x1;
            }

            if(maxx > rectRight)
            {
                maxx = rectRight;
            }

            if(minx < rectLeft)
            {
                minx = rectLeft;
            }

            // An empty x range means the segment lies entirely to the left or right of the
            // rectangle.
            if(minx > maxx)
            {
                return false;
            }

            //top Y and bottom Y
            float miny = y1;
            float maxy = y2;

            // A near-zero x span means the segment is vertical. No slope is computed for it, and
            // its own endpoint y values are kept.
            float DIST = x2 - x1;

            if(Math.Abs(DIST) > 0.0000001f)
            {
                float slope = (y2 - y1) / DIST;
                float y_intercept = y1 - slope * x1;
                // These are the line's y values at the clipped x ends. Example: (0,0)->(10,10)
                // against X 4, Y 0, W 2, H 2 clips x to [4,6] and gives y in [4,6]. Clipping that
                // to [0,2] leaves miny 4 > maxy 2, so there is no hit.
                miny = slope * minx + y_intercept;
                maxy = slope * maxx + y_intercept;
            }

            // A negative slope, or a vertical segment drawn upward, yields miny above maxy.
            if(miny > maxy)
            {
                float temp = maxy;
                maxy = miny;
                miny = temp;
            }

            if(maxy > rectBottom)
            {
                maxy = rectBottom;
            }

            if(miny < rectTop)
            {
                miny = rectTop;
            }

            // The strict comparisons let a segment that only touches the right or bottom edge
            // still count as a hit.
            if(miny > maxy)
            {
                return false;
            }

            return true;
        }
    }
}
