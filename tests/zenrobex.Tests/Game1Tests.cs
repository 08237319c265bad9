/*
 * Runs a real Game1 one frame at a time and reads or writes its private fields through reflection.
 * campo reads a field and poner writes one, parsing enum fields from their value names. The
 * constructor runs one frame before taking the jugador and map fields, which the tests then edit
 * to set up a scene. Each test then runs another frame and checks the result.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace zenrobex.Tests
{
    /// <summary>
    /// Every Game1 test lives here, so only one window is open at a time. Needs a display (Xvfb).
    /// </summary>
    public class Game1Tests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own Game1, closed in
        /// Dispose.
        /// </summary>
        private readonly Game1 juego = new Game1();
        private dat_jugador[] jugador;
        private mapa map;

        public Game1Tests()
        {
            // One Update of 16 ms per RunOneFrame, however slow the machine.
            juego.MaxElapsedTime = juego.TargetElapsedTime;
            juego.RunOneFrame();
            jugador = campo<dat_jugador[]>("jugador");
            map = campo<mapa>("map");
        }

        public void Dispose()
        {
            juego.Dispose();
        }

        private T campo<T>(string nombre)
        {
            // GetField gives null for a misspelled or non-instance name, so GetValue then throws.
            return (T)typeof(Game1).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(juego);
        }

        private void poner(string nombre, object valor)
        {
            FieldInfo f = typeof(Game1).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance);
            // An enum field takes the name of its value as a string, such as "jugando". Any other
            // value is stored as given, so it must already have the field's type, such as an int
            // for timer.
            f.SetValue(juego, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)valor) : valor);
        }

        private string pantalla()
        {
            // The screen is compared by its enum name, so tests need not name the enum type.
            return campo<object>("pantalla").ToString();
        }

        private bool enSalidaFantasma(dat_jugador jug)
        {
            return Array.IndexOf(map.init_fan, new Vector2(jug.cx, jug.cy)) >= 0;
        }

        /// <summary>
        /// Jugador 1 is pacman on the pacman start, Jugador 2 a ghost on the same cell and the
        /// other two ghosts on ghost starts, then play starts.
        /// </summary>
        private void fantasmaSobrePacman()
        {
            for (int i = 0; i < 4; i++)
            {
                // Jugadores 1 and 2 are placed with the pacman type, so both land on init_pac.
                // Jugadores 3 and 4 take ghost starts 1 and 2, since the index is i - 1.
                jugador[i].tipo = i == 0 ? dat_jugador.tipos.pacman : dat_jugador.tipos.fantasma;
                jugador[i].setPosA(i < 2 ? dat_jugador.tipos.pacman : dat_jugador.tipos.fantasma, ref map, i - 1);
            }
            poner("pantalla", "jugando");
        }

        [Fact]
        public void empieza_en_el_titulo_con_el_contenido_cargado()
        {
            Assert.Equal("titulo", pantalla());
            Assert.Equal("zenrobex V0.1a", juego.Window.Title);
            Assert.Equal(700, juego.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.NotNull(campo<object>("pan_titulo"));
            Assert.NotNull(campo<object>("font_ganador"));
            // Exactly one of the players starts as pacman.
            Assert.Single(jugador, j => j.tipo == dat_jugador.tipos.pacman);
        }

        [Fact]
        public void la_niebla_solo_descubre_alrededor_del_jugador_1()
        {
            poner("pantalla", "jugando");
            juego.RunOneFrame();

            for (int j = 0; j < map.tamy; j++)
                for (int i = 0; i < map.tamx; i++)
                {
                    // Distance is the larger of the column and row gaps. Cells within 2 must show
                    // their real content, cells beyond 3 must be hidden, and the ring at 3 is not
                    // checked.
                    int d = Math.Max(Math.Abs(i - jugador[0].cx), Math.Abs(j - jugador[0].cy));
                    if (d <= 2)
                        Assert.Equal(map.map_act[j, i], map.map_visible[j, i]);
                    else if (d > 3)
                        Assert.Equal(mapa.tipos.oculto, map.map_visible[j, i]);
                }
        }

        [Fact]
        public void el_fantasma_que_alcanza_al_pacman_se_vuelve_pacman()
        {
            fantasmaSobrePacman();
            // One frame is enough for the shared cell to count as a capture.
            juego.RunOneFrame();

            Assert.Equal(dat_jugador.tipos.pacman, jugador[1].tipo);
            Assert.Equal(dat_jugador.tipos.fantasma, jugador[0].tipo);
            // The former pacman, now a ghost, is moved back to one of the ghost starts.
            Assert.True(enSalidaFantasma(jugador[0]));
        }

        [Fact]
        public void con_power_el_fantasma_cazado_vuelve_a_su_salida()
        {
            fantasmaSobrePacman();
            poner("pacmanPower", true);
            juego.RunOneFrame();

            Assert.Equal(dat_jugador.tipos.pacman, jugador[0].tipo);
            Assert.Equal(dat_jugador.tipos.fantasma, jugador[1].tipo);
            Assert.True(enSalidaFantasma(jugador[1]));
        }

        [Fact]
        public void la_power_frena_a_los_fantasmas_durante_5_segundos()
        {
            fantasmaSobrePacman();
            // Jugador 2 is moved to ghost start 0, off the pacman's cell, so no capture happens
            // this frame.
            jugador[1].setPosA(dat_jugador.tipos.fantasma, ref map, 0);
            // Jugador 1 stands on the power pellet in the top left corner.
            jugador[0].cx = 1; jugador[0].cy = 1;
            juego.RunOneFrame();

            Assert.True(campo<bool>("pacmanPower"));
            Assert.Equal(mapa.tipos.vacio, map.map_act[1, 1]);
            // Eating one pellet scores 1 point, and every ghost gets despl 1 while the power
            // lasts.
            Assert.Equal(1, jugador[0].puntos);
            for (int i = 1; i < 4; i++)
                Assert.Equal(1, jugador[i].despl);

            // 4990 plus one 16 ms frame goes past 5000, so this frame ends the power.
            poner("timer", 4990);
            juego.RunOneFrame();
            Assert.False(campo<bool>("pacmanPower"));
        }

        [Fact]
        public void la_ultima_pildora_acaba_la_ronda_y_la_siguiente_empieza_de_cero()
        {
            fantasmaSobrePacman();
            jugador[1].setPosA(dat_jugador.tipos.fantasma, ref map, 0);
            // Every pellet but the one under Jugador 1, at (1, 1), is eaten.
            for (int j = 0; j < map.tamy; j++)
                for (int i = 0; i < map.tamx; i++)
                    if (i != 1 || j != 1)
                        map.comePildora(i, j);
            jugador[0].cx = 1; jugador[0].cy = 1;
            juego.RunOneFrame();

            Assert.Equal("puntuaciones", pantalla());
            Assert.Equal(0, map.numRestantes);
            // comePildora returns the running count of eaten pellets, so the last one brings the
            // score to numPastillas.
            Assert.Equal(map.numPastillas, jugador[0].puntos);
            // 0 is the index of Jugador 1.
            Assert.Equal(0, campo<int>("ganador"));

            poner("pantalla", "preparado");
            // A frame in preparado refills the pellets, sets every score to 0 and resets ganador
            // to -1.
            juego.RunOneFrame();
            Assert.Equal(map.numPastillas, map.numRestantes);
            Assert.All(jugador, j => Assert.Equal(0, j.puntos));
            Assert.Equal(-1, campo<int>("ganador"));
        }
    }
}
