/*
 * Checks mapa against Content/mapa.txt: what loading finds, the wall rule outside the grid, how
 * eating pellets is counted, and that siguientePildora lands on a pellet in both modes.
 */
using System.IO;
using Xunit;

namespace zenrobex.Tests
{
    public class MapaTests
    {
        /// <summary>
        /// Each test gets a freshly loaded map, so pellets eaten in one test do not carry into
        /// another.
        /// </summary>
        private readonly mapa map = new mapa("Content/mapa.txt", 25, 20, 32);

        [Fact]
        public void carga_el_nivel_del_fichero()
        {
            string[] lineas = File.ReadAllLines("Content/mapa.txt");
            int pastillas = 0, fantasmas = 0;
            for (int j = 0; j < lineas.Length; j++)
                for (int i = 0; i < lineas[j].Length; i++)
                {
                    // In the file, '0' and '2' are pellets, '3' is the pacman start and each '4'
                    // is a ghost start in reading order.
                    if (lineas[j][i] == '0' || lineas[j][i] == '2')
                        pastillas++;
                    if (lineas[j][i] == '3')
                        Assert.Equal((i, j), ((int)map.init_pac.X, (int)map.init_pac.Y));
                    if (lineas[j][i] == '4')
                        Assert.Equal((i, j), ((int)map.init_fan[fantasmas].X, (int)map.init_fan[fantasmas++].Y));
                }
            Assert.Equal(3, fantasmas);
            Assert.Equal(pastillas, map.numPastillas);
            Assert.Equal(map.numPastillas, map.numRestantes);
        }

        [Fact]
        public void fuera_del_mapa_es_pared()
        {
            // Any column outside 0 to 24 or row outside 0 to 19 counts as wall; (0, 0) is a wall
            // cell inside the grid.
            Assert.True(map.pared(-1, 5));
            Assert.True(map.pared(5, -1));
            Assert.True(map.pared(25, 5));
            Assert.True(map.pared(5, 20));
            Assert.True(map.pared(0, 0));
            Assert.False(map.pared((int)map.init_pac.X, (int)map.init_pac.Y));
        }

        [Fact]
        public void come_pildoras_y_cuenta_las_comidas()
        {
            // p2 is searched from p1, so it is a different pellet further on.
            int[] p1 = map.siguientePildora(0, 0, false);
            int[] p2 = map.siguientePildora(p1[0], p1[1], false);

            // Calls take (x, y) but map_act is indexed [y, x]; the return counts pellets eaten so
            // far, 1 then 2.
            Assert.Equal(1, map.comePildora(p1[0], p1[1]));
            Assert.Equal(2, map.comePildora(p2[0], p2[1]));
            Assert.Equal(mapa.tipos.vacio, map.map_act[p1[1], p1[0]]);
            Assert.Equal(map.numPastillas - 2, map.numRestantes);

            // Eating an already empty cell returns 0 and leaves numRestantes unchanged.
            Assert.Equal(0, map.comePildora(p1[0], p1[1]));
            Assert.Equal(map.numPastillas - 2, map.numRestantes);
        }

        [Fact]
        public void siguientePildora_encuentra_una_en_los_dos_modos()
        {
            int[] adelante = map.siguientePildora((int)map.init_pac.X, (int)map.init_pac.Y, false);
            int[] lectura = map.siguientePildora((int)map.init_pac.X, (int)map.init_pac.Y, true);

            // Both modes must land on a cell whose pildora value is above 0.
            Assert.True(map.pildora(adelante[0], adelante[1]) > 0);
            Assert.True(map.pildora(lectura[0], lectura[1]) > 0);
            // Forward mode takes the first pellet after the cell in reading order.
            Assert.True(adelante[1] > map.init_pac.Y || adelante[0] > map.init_pac.X);
        }
    }
}
