/*
 * Checks how dat_jugador moves between cells, when it may take a queued direction, and how setPosA
 * resets it onto a map start. Position is a cell (cx, cy) plus a pixel offset (dx, dy). After each
 * step, enPaso checks that the pixel coordinates and the posicion vector still agree with that
 * cell and offset.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace zenrobex.Tests
{
    public class DatJugadorTests
    {
        /// <summary>
        /// Pixel coordinate is cell times 32 plus offset plus 16, so offset 0 is the cell centre;
        /// cx 5 with dx 16 gives x = 160 + 16 + 16 = 192.
        /// </summary>
        private static void enPaso(dat_jugador jug)
        {
            Assert.Equal(jug.cx * 32 + jug.dx + 16, jug.x);
            Assert.Equal(jug.cy * 32 + jug.dy + 16, jug.y);
            Assert.Equal(new Vector2(jug.x, jug.y), jug.posicion);
        }

        [Fact]
        public void desplazar_pasa_a_la_celda_siguiente_tras_media_celda()
        {
            dat_jugador jug = new dat_jugador(5, 5, dat_jugador.tipos.pacman, Color.Yellow);
            // Eight steps of 2 add 16 pixels, which reaches offset 16 while still in cell 5.
            for (int i = 0; i < 8; i++)
                jug.desplazar(2, 0);
            Assert.Equal((5, 16), (jug.cx, jug.dx));
            enPaso(jug);

            // The ninth step changes to cell 6 with offset -16, which names the same x of 192 as
            // cell 5 with offset 16.
            jug.desplazar(2, 0);
            Assert.Equal((6, -16), (jug.cx, jug.dx));
            enPaso(jug);

            // Nine upward steps leave row 5 and end in row 4 at offset 16.
            for (int i = 0; i < 9; i++)
                jug.desplazar(0, -2);
            Assert.Equal((4, 16), (jug.cy, jug.dy));
            enPaso(jug);
        }

        [Fact]
        public void puedeCambiarDireccion_segun_el_centro_y_el_sentido()
        {
            dat_jugador jug = new dat_jugador(5, 5, dat_jugador.tipos.pacman, Color.Yellow);
            jug.dir_actual = dat_jugador.direcciones.derecha;
            jug.dir_siguiente = dat_jugador.direcciones.arriba;
            Assert.True(jug.puedeCambiarDireccion());

            // Four pixels off centre, a perpendicular turn is refused, but reversing to izquierda
            // is still allowed.
            jug.desplazar(4, 0);
            Assert.False(jug.puedeCambiarDireccion());
            jug.dir_siguiente = dat_jugador.direcciones.izquierda;
            Assert.True(jug.puedeCambiarDireccion());
        }

        [Fact]
        public void setPosA_centra_y_para_en_su_salida()
        {
            mapa map = new mapa("Content/mapa.txt", 25, 20, 32);
            dat_jugador jug = new dat_jugador(1, 1, dat_jugador.tipos.fantasma, Color.Red);
            jug.dir_actual = dat_jugador.direcciones.abajo;
            jug.desplazar(0, 6);

            // The ghost type takes start 2 from init_fan, and the earlier 6-pixel offset and
            // downward direction are cleared.
            jug.setPosA(dat_jugador.tipos.fantasma, ref map, 2);
            Assert.Equal(map.init_fan[2], new Vector2(jug.cx, jug.cy));
            Assert.True(jug.estaCero());
            Assert.Equal(dat_jugador.direcciones.parado, jug.dir_actual);
            enPaso(jug);

            // The pacman type places the player on init_pac.
            jug.setPosA(dat_jugador.tipos.pacman, ref map, 0);
            Assert.Equal(map.init_pac, new Vector2(jug.cx, jug.cy));
        }
    }
}
