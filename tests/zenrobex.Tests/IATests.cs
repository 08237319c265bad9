using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace zenrobex.Tests
{
    public class IATests
    {
        private mapa map = new mapa("Content/mapa.txt", 25, 20, 32);

        [Fact]
        public void el_fantasma_va_hacia_el_pacman()
        {
            // Row 9 is a corridor; from (14, 9) the search tries the way down first, which does
            // not lead to (12, 9) within its depth.
            dat_jugador pac = new dat_jugador(12, 9, dat_jugador.tipos.pacman, Color.Yellow);
            dat_jugador fan = new dat_jugador(14, 9, dat_jugador.tipos.fantasma, Color.Red);
            IA ia = new IA(ref fan, ref map);

            ia.siguiente(ref pac, false);
            Assert.Equal(dat_jugador.direcciones.izquierda, fan.dir_actual);
        }

        [Fact]
        public void sin_camino_hasta_el_pacman_el_fantasma_espera()
        {
            // The ghost is shut in a room of two cells and the pacman in another, so no search
            // finds a route.
            string fichero = Path.GetTempFileName();
            File.WriteAllLines(fichero, new[] { "1111111", "1001001", "1111111" });
            mapa cerrado = new mapa(fichero, 7, 3, 32);
            dat_jugador pac = new dat_jugador(4, 1, dat_jugador.tipos.pacman, Color.Yellow);
            dat_jugador fan = new dat_jugador(1, 1, dat_jugador.tipos.fantasma, Color.Red);
            IA ia = new IA(ref fan, ref cerrado);

            ia.siguiente(ref pac, false);
            Assert.Equal(dat_jugador.direcciones.parado, fan.dir_actual);
            File.Delete(fichero);
        }

        [Fact]
        public void el_pacman_de_la_cpu_va_hacia_una_pildora()
        {
            // Only the pellet at (16, 9) is left; from (12, 9) a search with no target would start
            // to the left.
            for (int j = 0; j < map.tamy; j++)
                for (int i = 0; i < map.tamx; i++)
                    if (i != 16 || j != 9)
                        map.comePildora(i, j);
            dat_jugador pac = new dat_jugador(12, 9, dat_jugador.tipos.pacman, Color.Yellow);
            IA ia = new IA(ref pac, ref map);

            // Each new route picks one of the two search modes at random; 20 routes take both.
            for (int k = 0; k < 20; k++)
            {
                ia.resetCamino();
                ia.siguiente(ref pac, false);
                Assert.Equal(dat_jugador.direcciones.derecha, pac.dir_actual);
            }
        }
    }
}
