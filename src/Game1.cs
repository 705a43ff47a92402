using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace UFODefense
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        //game randomizer
        private Random m_randomizer;
        //graphic device manager
        private GraphicsDeviceManager m_graphics;
        //sprite batch
        private SpriteBatch m_spriteBatch;
        //reference to the Defintions class
        private Definitions m_definitions;
        //ground rectangle location and sizes
        private Rectangle m_ground;
        //ground texture
        private Texture2D m_groundT;
        //UFO container
        private List<UFO> m_ufos;
        //LaserGun
        private LaserGun m_gun;
        //MissilePad
        private MissilePad m_missilepad;

        //time the last UFO was created
        private double m_lastUFOCreation;

        //song
        private Song m_song;

        /// <summary>
        /// Builds only the graphics manager and the content root; anything that needs the device or
        /// the viewport waits for Initialize and LoadContent.
        /// </summary>
        public Game1()
        {
            // The manager has to exist before the game starts running, because Initialize reads
            // the viewport from its GraphicsDevice.
            m_graphics = new GraphicsDeviceManager(this);
            // Asset names such as "Music/MainTheme" and "GFX/ground" are looked up under this
            // folder.
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            //get a new reference to the Defintions class
            //pass the viewport (resolution) of the mobile device to the Defintions class init
            m_definitions = new Definitions(m_graphics.GraphicsDevice.Viewport);

            //create the ground rectangle
            //parameters: X start point, Y start point (the ground Y location defined in the defintions class),
            // the viewport width (so it uses the whole screen), and the viewport height (screen height) less
            // the ground Y value (if ground location if 500, it will be 100 to fill the whole screen)
            m_ground = new Rectangle(0, (int)Definitions.GROUND_Y, m_graphics.GraphicsDevice.Viewport.Width, m_graphics.GraphicsDevice.Viewport.Height - (int)Definitions.GROUND_Y);

            //create new randomizer
            m_randomizer = new Random();

            //create the UFO list
            m_ufos = new List<UFO>();

            //set last created time to 0
            m_lastUFOCreation = 0;

            //disable mouse
            IsMouseVisible = false;

            // base.Initialize calls LoadContent, so the ground rectangle, the randomizer and the
            // UFO list must be set before this call; the missile pad created there is handed
            // m_randomizer.
            base.Initialize();
        }



        /// <summary>
        /// Runs from base.Initialize, after the fields above exist. The sprite batch is created
        /// first because the missile pad, and later each UFO, are given it.
        /// </summary>
        protected override void LoadContent()
        {
            //create the new sprite batch
            m_spriteBatch = new SpriteBatch(GraphicsDevice);

            //create the missile pad
            m_missilepad = new MissilePad(this, m_spriteBatch, Content, m_randomizer);
            //components added during base.Initialize are not initialized by it, so do it here
            m_missilepad.Initialize();

            //load the song
            m_song = Content.Load<Song>("Music/MainTheme");

            //load the ground texture
            m_groundT = Content.Load<Texture2D>("GFX/ground");

         }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //if the music is stopped, play the song
            if(MediaPlayer.State == MediaState.Stopped)
            {
                // Stopped is the state both before the first play and after the song ends, so
                // checking every frame loops the music; a paused player is not restarted here.
                MediaPlayer.Play(m_song);
            }

            //if 1000ms passed since last UFO was created
            if((gameTime.TotalGameTime.TotalMilliseconds - m_lastUFOCreation) > Definitions.UFO_SPAWN_INTERVAL)
            {
                //create new UFO
                UFO ufo = new UFO(this, m_spriteBatch, Content, m_ground, m_randomizer);
                //add it to m_ufos
                m_ufos.Add(ufo);
                //set last UFO create time to the cuttent game time
                m_lastUFOCreation = gameTime.TotalGameTime.TotalMilliseconds;

                //attach the UFO to the collision observer
                UFOCollisionObserver.Instance.AttachUFO(ufo);
            }

            //loop through all UFOs
            for(int i = m_ufos.Count - 1; i >= 0; i--)
            {
                //if UFO's Enabled is false
                if(!m_ufos[i].Enabled)
                {
                    //remove it
                    m_ufos.RemoveAt(i);
                }
            }

            //call the base.Update to update all components
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            //clear the game
            GraphicsDevice.Clear(Color.Black);

            // Components draw during base.Draw inside this Begin/End pair, so those sharing
            // m_spriteBatch draw into the same batch. With the default deferred ordering, sprites
            // appear in call order, so the ground drawn first stays underneath.
            m_spriteBatch.Begin();
            //draw the ground
            m_spriteBatch.Draw(m_groundT, m_ground, Color.White);
            //call the base.Draw to draw all components
            base.Draw(gameTime);
            // End flushes the batch, so every draw on m_spriteBatch, including those made by
            // components, has to happen before this line.
            m_spriteBatch.End();
        }
    }
}
