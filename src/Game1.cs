/*
 * Runs a four-player Pac-Man style round on the XNA game loop. One player is the pacman and the
 * rest are ghosts; player mijugador is steered from the keyboard and the other three by IA
 * objects. Update drives a screen state machine from title, through a three-second ready pause,
 * into play and on to a scores screen, and Draw renders whichever screen is current. During play
 * each frame reads keys, moves players over the grid held by mapa, lets the IAs choose directions,
 * then handles pill eating, power-pill timing and pacman-ghost contacts. On contact without power
 * the ghost that touched the pacman becomes the new pacman.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace zenrobex
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        // Constantes
        private const int celda = 32;
        /// <summary>
        /// Pacman-ghost contact threshold, compared with distancia (the x gap plus the y gap); a
        /// sum of 24 or less counts as a catch.
        /// </summary>
        private int distmin = 25;
        /// <summary>
        /// Other players are drawn only within this distancia of the local player, so opponents
        /// farther away stay hidden.
        /// </summary>
        private int vision = 200;
        /// <summary>
        /// Highest column index that the puede_* bound checks let a player reach.
        /// </summary>
        private const int anchura = 24;
        /// <summary>
        /// Highest row index that the puede_* bound checks let a player reach.
        /// </summary>
        private const int altura = 19;
        /// <summary>
        /// Per-frame step of a ghost outside power mode; despfan sets it to 1 while pacmanPower is
        /// on.
        /// </summary>
        private const int desp = 2;
        private const int despfan = 1;

        /// <summary>
        /// Power-pill length in milliseconds, compared with timer in Update.
        /// </summary>
        private const int duracionPil = 5000;

        // Variables globales
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private GraphicsDevice device;

        // mapa
        private mapa map;

        // texturas
        private Texture2D pan_titulo;
        private Texture2D pan_ganador;
        private Texture2D tex_fondo;
        private Texture2D tex_pac;
        private Texture2D tex_fan;
        private Texture2D tex_pastilla;
        private Texture2D tex_power;

        // overlays
        private Texture2D tex_overlay;

        // fuentes
        private SpriteFont font_puntos;
        private SpriteFont font_ganador;

        // Tamaño de pantalla
        private int screenWidth;
        private int screenHeight;

        // Temporizadores
        private int timer;

        // jugadores
        private dat_jugador[] jugador;

        // IAs
        private IA[] ias;
        /// <summary>
        /// Player count; mijugador is never assigned, so index 0 is the keyboard slot and the other
        /// numjugadores - 1 players each get an IA.
        /// </summary>
        private const int numjugadores = 4;
        /// <summary>
        /// Index of the round winner, or -1 while none is chosen; Draw fills it on the scores
        /// screen, and the preparado branch of Update treats a value of 0 or more as the signal to
        /// reset for a new round.
        /// </summary>
        private int ganador = -1;

        // variables
        private int mijugador;
        /// <summary>
        /// Rising counter taken modulo numjugadores - 1 to pick the next ghost start slot, so
        /// repeated respawns cycle through slots 0, 1, 2, 0 and so on.
        /// </summary>
        private int salida;

        // power_pill
        private bool pacmanPower;
        /// <summary>
        /// Per-player flag saying a ghost's speed must be brought in line with pacmanPower; it is
        /// cleared only once that ghost satisfies estaCero().
        /// </summary>
        private bool[] cambioPower;

        // Pantallas
        private enum pantallas : int
        {
            /// <summary>
            /// Screens in the order of a normal round: title, three-second ready pause, play,
            /// scores; the scores screen leads back to preparado.
            /// </summary>
            titulo, preparado, jugando, puntuaciones
        };
        private pantallas pantalla;



        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Also the folder that mapa.txt is read from in LoadContent.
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
            // The window is 800 wide by 700 high: the maze overlay is 20 * celda = 640 pixels
            // tall, and the score row is drawn at y = 655 beneath it.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 700;
            graphics.IsFullScreen = false;
            graphics.ApplyChanges();
            Window.Title = "zenrobex V0.1a";

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Get the GraphicsDevice.
            device = graphics.GraphicsDevice;

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // cargar texturas
            pan_titulo = Content.Load<Texture2D>("titulo");
            pan_ganador = Content.Load<Texture2D>("puntuaciones");
            tex_fondo = Content.Load<Texture2D>("fondo");
            tex_pac = Content.Load<Texture2D>("pacman");
            tex_fan = Content.Load<Texture2D>("fantasma");
            tex_pastilla = Content.Load<Texture2D>("pastilla");
            tex_power = Content.Load<Texture2D>("power");
            // Blank 800 by 640 texture (20 rows of celda) handed to mapa together with the sprite
            // batch and the pill textures.
            tex_overlay = new Texture2D(device, 800, 20 * celda);

            // cargar fuentes
            font_puntos = Content.Load<SpriteFont>("font_puntuaciones");
            font_ganador = Content.Load<SpriteFont>("font_ganador");

            // comprobar tamaño de pantalla
            screenWidth = device.PresentationParameters.BackBufferWidth;
            screenHeight = device.PresentationParameters.BackBufferHeight;

            // Cargar mapa
            map = new mapa(Content.RootDirectory + "/mapa.txt", 25, 20, celda);
            map.getTexturas(ref spriteBatch, ref tex_pastilla, ref tex_power, ref tex_overlay, new Vector2(10, 10));

            // variables globales
            cambioPower = new bool[numjugadores];
            // Every player starts with no pending speed change.
            for (int i = 0; i < numjugadores; i++)
                cambioPower[i] = false;

            // Players must exist before the IAs below, each of which is bound to one of them.
            setupJugadores();

            // One IA per non-keyboard player: ias[i] drives jugador[i + 1], and the player keeps a
            // reference back to it so collision handling can call resetCamino.
            ias = new IA[numjugadores-1];
            for(int i=0;i<ias.Length;i++){
                ias[i] = new IA(ref jugador[i + 1], ref map);
                jugador[i+1].setIA(ref ias[i]);
            }

            pantalla = pantallas.titulo;
        }

        /// <summary>
        /// Creates all players as ghosts, with player 0 on the pacman start and players 1 to 3 on
        /// ghost starts 0 to 2, then promotes one of them at random to pacman.
        /// </summary>
        private void setupJugadores()
        {
            jugador = new dat_jugador[numjugadores];

            jugador[0] = new dat_jugador((int)map.init_pac.X, (int)map.init_pac.Y, dat_jugador.tipos.fantasma, Color.Yellow);
            jugador[1] = new dat_jugador((int)map.init_fan[0].X, (int)map.init_fan[0].Y, dat_jugador.tipos.fantasma, Color.Azure);
            jugador[2] = new dat_jugador((int)map.init_fan[1].X, (int)map.init_fan[1].Y, dat_jugador.tipos.fantasma, Color.Violet);
            jugador[3] = new dat_jugador((int)map.init_fan[2].X, (int)map.init_fan[2].Y, dat_jugador.tipos.fantasma, Color.Red);

            // random
            Random rnd = new Random();
            // Next(4) yields 0 to 3, so any player, including the keyboard one, may start as
            // pacman.
            int randomnum = rnd.Next(numjugadores);
            jugador[randomnum].tipo = dat_jugador.tipos.pacman;

            // The chosen player moves to the pacman start; if that is not player 0, player 0 takes
            // the ghost start it left. Example: randomnum = 2 puts jugador[2] on the pacman start
            // and jugador[0] on ghost start 1.
            jugador[randomnum].setPosA(dat_jugador.tipos.pacman, ref map, 0); // pacman
            if (randomnum > 0)
                jugador[0].setPosA(dat_jugador.tipos.fantasma, ref map, randomnum - 1);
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

            // Each screen does its own work here; only jugando moves players and checks pills and
            // contacts.
            switch (pantalla)
            {
                    // Comprobar Teclas
                case pantallas.jugando:
                    // Power mode ends once more than duracionPil milliseconds have accumulated,
                    // which is about 313 frames at roughly 16 ms per frame. Every flag in
                    // cambioPower is then raised so the ghosts return to speed desp.
                    if (pacmanPower)
                    {
                        timer += gameTime.ElapsedGameTime.Milliseconds;
                        if (timer > duracionPil)
                        {
                            pacmanPower = false;
                            for (int i = 0; i < numjugadores; i++)
                                cambioPower[i] = true;
                        }
                    }

                    // Order within a frame: keys set the wanted direction, every player moves,
                    // then the IAs choose their next directions; pills and contacts are checked
                    // only after all movement.
                    leerTeclado();

                    moverJugadores();

                    moverIA();

                    for (int j = 0; j < numjugadores; j++)
                    {
                        // Pills are eaten only when estaCero() holds for the pacman.
                        if (jugador[j].tipo == dat_jugador.tipos.pacman && jugador[j].estaCero())
                        {
                            // The pill kind is read before comePildora acts on that cell; kind 2
                            // starts or restarts power mode with timer back at 0.
                            int aux = map.pildora(jugador[j].cx, jugador[j].cy);
                            jugador[j].puntos += map.comePildora(jugador[j].cx, jugador[j].cy);

                            if (aux == 2)
                            {
                                timer = 0;
                                pacmanPower = true;
                                for (int i = 0; i < numjugadores; i++)
                                    cambioPower[i] = true;
                            }

                            // The round ends only on a frame in which a pill was eaten and none
                            // remain.
                            if (aux > 0 && map.numRestantes == 0)
                                pantalla = pantallas.puntuaciones;
                        }

                        // Power Pills
                        if (cambioPower[j])
                            if (jugador[j].tipo == dat_jugador.tipos.fantasma && jugador[j].estaCero())
                            {
                                // A ghost's speed switches only at an estaCero() point, so its
                                // flag stays raised across frames until then; the pacman never
                                // clears its own flag.
                                if (pacmanPower)
                                    jugador[j].despl = despfan;
                                else
                                    jugador[j].despl = desp;
                                cambioPower[j] = false;
                            }

                        // Comprobar colisiones
                        if (jugador[j].tipo == dat_jugador.tipos.pacman)
                        {
                            // Contact test against every other ghost using Manhattan distance.
                            // Example: positions (100, 50) and (110, 62) give 10 + 12 = 22, which
                            // is below distmin.
                            for (int k = 0; k < numjugadores; k++)
                                if (k != j && jugador[k].tipo == dat_jugador.tipos.fantasma && distancia(ref jugador[j], ref jugador[k]) < distmin)
                                {
                                    // With power on, the caught ghost goes to the next start slot
                                    // and the loop continues, so several ghosts can be caught in
                                    // one frame. resetCamino is called only for indices above 0,
                                    // since player 0 has no IA.
                                    if (pacmanPower)
                                    {
                                        jugador[k].setPosA(dat_jugador.tipos.fantasma, ref map, salida++ % (numjugadores - 1));
                                        if (j > 0)
                                            jugador[j].ia.resetCamino();
                                        if (k > 0)
                                            jugador[k].ia.resetCamino();
                                    }
                                    else
                                    {
                                        // Without power the roles swap: the ghost becomes pacman
                                        // where it stands, and the old pacman turns ghost at a
                                        // start slot. The loop then stops because jugador[j] is no
                                        // longer the pacman.
                                        jugador[j].tipo = dat_jugador.tipos.fantasma;
                                        jugador[k].tipo = dat_jugador.tipos.pacman;
                                        jugador[j].setPosA(dat_jugador.tipos.fantasma, ref map, salida++ % (numjugadores - 1));
                                        if (j > 0)
                                            jugador[j].ia.resetCamino();
                                        if (k > 0)
                                            jugador[k].ia.resetCamino();
                                        break;
                                    }
                                }
                        }
                    }
                    break;
                // Title and scores screens only read keys, which can switch the screen to
                // preparado.
                case pantallas.titulo:
                    leerTeclado();
                    break;
                case pantallas.puntuaciones:
                    leerTeclado();
                    break;
                case pantallas.preparado:
                    // A winner index means a round has just been shown on the scores screen. The
                    // map is reloaded, scores are cleared, every player goes back to a start
                    // point, and ganador is set to -1 so later frames run the countdown. The first
                    // round skips this and uses the setup from LoadContent.
                    if (ganador >= 0)
                    {
                        map.reloadMapa();
                        for (int i = 0; i < numjugadores; i++)
                        {
                            jugador[i].puntos = 0;
                            cambioPower[i] = true;
                            if (jugador[i].tipo == dat_jugador.tipos.pacman)
                            {
                                jugador[i].setPosA(dat_jugador.tipos.pacman, ref map, 0);
                            }
                            else
                            {
                                jugador[i].setPosA(dat_jugador.tipos.fantasma, ref map, salida++ % (numjugadores - 1));
                            }
                        }
                        for (int i = 0; i < ias.Length; i++)
                        {
                            ias[i].resetCamino();
                        }
                        timer = 0;
                        pacmanPower = false;
                        ganador = -1;
                    }
                    else
                    {
                        // Three-second pause before play; timer is shared with the power
                        // countdown, so it is zeroed at each switch.
                        timer += gameTime.ElapsedGameTime.Milliseconds;
                        if (timer > 3000)
                        {
                            timer = 0;
                            pantalla = pantallas.jugando;
                        }
                    }
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Finds the current pacman's index and passes that player and the power flag to every IA's
        /// siguiente, so all IAs plan against the same pacman.
        /// </summary>
        private void moverIA()
        {
            int mipacman;
            for (mipacman = 0; mipacman < numjugadores; mipacman++)
            {
                if (jugador[mipacman].tipo == dat_jugador.tipos.pacman)
                    break;
            }

            for (int i = 0; i < ias.Length; i++)
            {
                ias[i].siguiente(ref jugador[mipacman],pacmanPower);
            }
        }

        /// <summary>
        /// For each player, the queued dir_siguiente is taken if that way is open and
        /// puedeCambiarDireccion() agrees; the player then steps despl pixels in dir_actual, or
        /// stops as parado when blocked. A stopped player stays stopped until a new direction is
        /// accepted, because puede_moverse returns false for parado.
        /// </summary>
        private void moverJugadores()
        {
            // mover jugadores
            for (int i = 0; i < numjugadores; i++)
            {
                // Cambiar direccion
                if (jugador[i].dir_actual != jugador[i].dir_siguiente && puede_moverse(ref jugador[i],true))
                    if (jugador[i].puedeCambiarDireccion())
                        jugador[i].dir_actual = jugador[i].dir_siguiente;
                
                // comprobar si puede moverse
                if (puede_moverse(ref jugador[i]))
                {
                    switch (jugador[i].dir_actual)
                    {
                        case dat_jugador.direcciones.arriba:
                            jugador[i].desplazar(0, -jugador[i].despl);
                            // Only the pacman sprite turns to face its heading; ghosts keep their
                            // rotacion.
                            if (jugador[i].tipo == dat_jugador.tipos.pacman)
                                jugador[i].rotacion = -MathHelper.PiOver2;
                            break;
                        case dat_jugador.direcciones.abajo:
                            jugador[i].desplazar(0, jugador[i].despl);
                            if (jugador[i].tipo == dat_jugador.tipos.pacman)
                                jugador[i].rotacion = MathHelper.PiOver2;
                            break;
                        case dat_jugador.direcciones.izquierda:
                            jugador[i].desplazar(-jugador[i].despl, 0);
                            if (jugador[i].tipo == dat_jugador.tipos.pacman)
                                jugador[i].rotacion = -MathHelper.Pi;
                            break;
                        case dat_jugador.direcciones.derecha:
                            jugador[i].desplazar(jugador[i].despl, 0);
                            if (jugador[i].tipo == dat_jugador.tipos.pacman)
                                jugador[i].rotacion = 0;
                            break;
                    }
                }
                else
                {
                    jugador[i].dir_actual = dat_jugador.direcciones.parado;
                }
            }
            // end mover jugadores
        }

        /// <summary>
        /// Checks keys in a fixed priority (Up, Down, Right, Left, Escape, G, then Enter or Space)
        /// and acts only on the first one held. Arrow keys set the keyboard player's queued
        /// direction on any screen where this runs, and G jumps straight to the scores screen.
        /// Enter or Space works only on the title and scores screens, and only while no arrow key
        /// is held.
        /// </summary>
        private void leerTeclado()
        {
            KeyboardState ts = Keyboard.GetState();

            if (ts.IsKeyDown(Keys.Up))
            {
                jugador[mijugador].dir_siguiente = dat_jugador.direcciones.arriba;
            }
            else
                if (ts.IsKeyDown(Keys.Down))
                {
                    jugador[mijugador].dir_siguiente = dat_jugador.direcciones.abajo;
                }
                else
                    if (ts.IsKeyDown(Keys.Right))
                    {
                        jugador[mijugador].dir_siguiente = dat_jugador.direcciones.derecha;
                    }
                    else
                        if (ts.IsKeyDown(Keys.Left))
                        {
                            jugador[mijugador].dir_siguiente = dat_jugador.direcciones.izquierda;
                        }
                        else
                            if (ts.IsKeyDown(Keys.Escape))
                            {
                                this.Exit();
                            }
                            else
                                if (ts.IsKeyDown(Keys.G))
                                    pantalla = pantallas.puntuaciones;
                                else
                                    if (pantalla == pantallas.titulo || pantalla == pantallas.puntuaciones)
                                    {
                                        if (ts.IsKeyDown(Keys.Enter) || ts.IsKeyDown(Keys.Space))
                                        {
                                            pantalla = pantallas.preparado;
                                        }
                                    }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // One Begin/End pair per frame; sprites appear in the order they are drawn, so the
            // background goes down before the players.
            spriteBatch.Begin();

            switch (pantalla)
            {
                case pantallas.titulo:
                    spriteBatch.Draw(pan_titulo, new Vector2(0, 0), Color.White);
                    break;
                case pantallas.puntuaciones:
                    spriteBatch.Draw(pan_ganador, new Vector2(0, 0), Color.White);
                    // The winner is computed once, on the first frame of the scores screen: the
                    // highest puntos wins, and ties go to the lower index because the comparison
                    // is strict. Example: scores 10, 30, 30, 5 give ganador 1, shown as Jugador 2.
                    if (ganador < 0)
                    {
                        ganador = 0;
                        for (int i = 0; i < numjugadores; i++)
                            if (jugador[i].puntos > jugador[ganador].puntos)
                                ganador = i;
                    }
                    String texto = String.Format("Ha ganado el Jugador {0}", ganador + 1);
                    spriteBatch.DrawString(font_ganador, texto, new Vector2(200, 200), jugador[ganador].color);
                    dibujar_puntuaciones(180, 350, 120);
                    spriteBatch.DrawString(font_puntos, "Programa: Talvenix; Graficos: Quabefen",new Vector2(190,600), jugador[ganador].color);
                    break;
                // preparado and jugando both show the maze and players, so the board is visible
                // during the ready pause.
                default:
                    dibujar_pantalla();
                    dibujar_jugadores();
                    break;
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        private void dibujar_pantalla()
        {
            spriteBatch.Draw(tex_fondo, new Vector2(0, 0), Color.White);

            dibujar_puntuaciones(35, 655,200);
        }

        /// <summary>
        /// Draws one column per player: the label, then the score 15 pixels below, then a move of
        /// despx to the right. With x = 35 and despx = 200 the columns start at 35, 235, 435 and
        /// 635.
        /// </summary>
        private void dibujar_puntuaciones(int x, int y,int despx)
        {
            Vector2 pos = new Vector2(x, y);
            for (int i = 0; i < numjugadores; i++)
            {
                spriteBatch.DrawString(font_puntos, "Jugador " + (i + 1).ToString(), pos, jugador[i].color);
                pos.Y += 15;
                spriteBatch.DrawString(font_puntos, jugador[i].puntos.ToString(), pos, jugador[i].color);
                pos.X += despx;
                pos.Y = y;
            }
        }

        private void dibujar_jugadores()
        {
            // The map is updated with the local player's cell before any player sprite is drawn.
            map.actualizaMapa(jugador[mijugador].cx, jugador[mijugador].cy);

            // Other players are drawn only within vision of the local player; each sprite is
            // rotated about its origen.
            for (int i = 0; i < numjugadores; i++)
                if (i == mijugador || distancia(ref jugador[i], ref jugador[mijugador]) <= vision)
                    if (jugador[i].tipo == dat_jugador.tipos.pacman)
                        spriteBatch.Draw(tex_pac, jugador[i].posicion, null, jugador[i].color, jugador[i].rotacion, jugador[i].origen, 1f, SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(tex_fan, jugador[i].posicion, null, jugador[i].color, jugador[i].rotacion, jugador[i].origen, 1f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Manhattan distance: the sum of the x and y gaps, not a straight-line length.
        /// </summary>
        private int distancia(ref dat_jugador j1,ref dat_jugador j2)
        {
            return (Math.Abs(j1.x-j2.x)+Math.Abs(j1.y-j2.y));
        }

        /// <summary>
        /// Checks the current direction, or the queued one when siguiente is true; parado and any
        /// other value give false.
        /// </summary>
        private bool puede_moverse(ref dat_jugador jug,bool siguiente = false){
            dat_jugador.direcciones d = jug.dir_actual;
            if (siguiente)
                d = jug.dir_siguiente;
            switch(d){
                case dat_jugador.direcciones.arriba:
                    return puede_arriba(ref jug);
                case dat_jugador.direcciones.abajo:
                    return puede_abajo(ref jug);
                case dat_jugador.direcciones.izquierda:
                    return puede_izquierda(ref jug);
                case dat_jugador.direcciones.derecha:
                    return puede_derecha(ref jug);
            }
            return false;
        }

        /// <summary>
        /// A wall in the next cell blocks only when estaCero() holds, so a player partway between
        /// cells can still finish its step. At row 0 the move up is allowed only while dy is above
        /// 0.
        /// </summary>
        private bool puede_arriba(ref dat_jugador jug)
        {
            // si no está en el límite superior, comprobar arriba
            if (map.pared(jug.cx, jug.cy - 1) && jug.estaCero())
                return false;
            if (jug.cy > 0)
                return true;
            else
            {
                if (jug.cy == 0 && jug.dy > 0)
                    return true;
            }
            // no se puede mover
            return false;
        }

        /// <summary>
        /// Same rule toward the bottom: rows below altura pass, and at row altura the move down is
        /// allowed only while dy is below 0.
        /// </summary>
        private bool puede_abajo(ref dat_jugador jug)
        {
            if (map.pared(jug.cx, jug.cy + 1) && jug.estaCero())
                return false;
            if (jug.cy < altura)
                return true;
            else
            {
                if (jug.cy == altura && jug.dy < 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule horizontally: at column 0 the move left is allowed only while dx is above 0.
        /// </summary>
        private bool puede_izquierda(ref dat_jugador jug)
        {
            if (map.pared(jug.cx - 1, jug.cy) && jug.estaCero())
                return false;
            if (jug.cx > 0)
                return true;
            else
            {
                if (jug.cx == 0 && jug.dx > 0)
                    return true;
            }
            // no se puede mover
            return false;
        }

        /// <summary>
        /// Columns below anchura pass; at column anchura the move right needs dx below 0.
        /// </summary>
        private bool puede_derecha(ref dat_jugador jug)
        {
            if (map.pared(jug.cx + 1, jug.cy) && jug.estaCero())
                return false;
            if (jug.cx < anchura)
                return true;
            else
            {
                if (jug.cx <= anchura && jug.dx < 0)
                    return true;
            }
            return false;
        }
    }
}
