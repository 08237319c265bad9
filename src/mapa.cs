using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace zenrobex
{
    /// <summary>
    /// Holds two grids indexed [row, column]: map_act is the real level and map_visible is what has
    /// been revealed. It also keeps a per-pixel canvas that is uploaded to an overlay texture.
    /// </summary>
    class mapa
    {
        // Tipos de objetos en el nivel. Partía de que visible debía
        // contener el mapa que ve el jugador, pero en vez de almacenar
        // el mapa sólo almacena lo visto, de momento.
        public enum tipos
        {
            pared = 0, vacio = 1, oculto = 2,
            pastilla = 3, power = 4
        };

        int celda;
        int celdamitad;

        public tipos[,] map_visible; // Mapa del escenario
        public tipos[,] map_act;
        public int tamx, tamy; // Ancho y alto en celdas
        public int numPastillas;
        public int numRestantes;
        public int vision = 3; // Rango de visión del mapa.
        public Vector2 init_pac;
        /// <summary>
        /// Room for three ghost starts only. A file with more '4' marks overflows this array while
        /// loading.
        /// </summary>
        public Vector2[] init_fan = new Vector2[3];
        int cfan;
        SpriteBatch sb;
        Texture2D pastilla, power;
        Vector2 origen;
        Color[] dib_col;
        Texture2D tex_map;
        string ultimomapa = "";

        public mapa(string file, int x, int y, int tamCelda)
        {
            map_visible = new tipos[y, x];
            map_act = new tipos[y, x];
            tamx = x; tamy = y; celda = tamCelda;
            celdamitad = celda / 2;
            loadMapa(file);
            // One colour per pixel of the whole level, e.g. 20x15 cells of 32x32 pixels gives
            // 307200 entries. Must be sized before getTexturas calls resetVisual.
            dib_col = new Color[y * x * (celda * celda)];
        }

        void dibujaPildora(ref Color col, int cx, int cy)
        {
            // Row-major pixel index. A canvas row is tamx*celda pixels wide, and cell (cx, cy)
            // starts at cy*celda rows down and cx*celda across.
            int inicio = cx * celda + cy * celda * tamx * celda;
            // Moves to the horizontal centre of the cell and 15 pixel rows down, so the 6x3 block
            // covers rows 15 to 17 and columns centre-3 to centre+2.
            inicio += celdamitad + 15 * tamx * celda;
            int i = 10; // Están "gordas" en un rectángulo de 6x3.
            for (int y = 0; y < 3; y++)
            {
                i = -3;
                for (; i < 3; i++)
                {
                    dib_col[inicio + i] = col;
                }
                inicio += celda * tamx;
            }
        }

        /// <summary>
        /// Borra todo rastro de la celda seleccionada en el canvas.
        /// O lo que es los mismo, la deja totalmente transparente.
        /// Limpiar las celdas es un problema porque el canvas es único
        /// para todo el mapa, y hay que modificar zonas exactas, y además
        /// hay problemas con los píxeles "sobrantes" que dejan los elementos
        /// dibujados, que puede que ocupen más de un píxel.
        /// </summary>
        void despejarCelda(int cx, int cy)
        {
            int inicio = cy * celda * (celda * tamx) + cx * celda;
            int i = 0;
            for (int y = 0; y < celda; y++)
            {
                i = 0;
                for (; i < celda; i++)
                {
                    dib_col[inicio + i] = Color.Transparent;
                }
                inicio += celda * tamx;
            }
        }

        void resetVisual()
        {
            int i = 0;
            Color col = Color.Black;
            // Paints every pixel opaque black, hiding the whole level until cells are revealed.
            for (i = 0; i < tamx * tamy * (celda * celda); i++)
            {
                dib_col[i] = col;
            }
            tex_map.SetData(dib_col);
        }

        /// <summary>
        /// Counters must be zeroed before reloading because loadMapa only adds to them. cfan has to
        /// restart at 0, or ghost starts are written past the array.
        /// </summary>
        public void reloadMapa()
        {
            numPastillas = 0; numRestantes = 0; cfan = 0;
            loadMapa(ultimomapa);
            resetVisual();
        }

        /// <summary>
        /// Line j is row j and character i is column i. Lines longer than tamx, or more than tamy
        /// lines, go past the grid and throw. Cells missing from short lines keep their previous
        /// values.
        /// </summary>
        void loadMapa(string fi)
        {
            ultimomapa = fi;
            string line;
            TextReader tr = new StreamReader(fi);
            int i = 0, j = 0;
            while ((line = tr.ReadLine()) != null)
            {
                i = 0;
                for (;
                    i < line.Length; i++)
                {
                    // Every cell starts hidden, so the first look always counts as a change and
                    // gets revealed.
                    map_visible[j, i] = tipos.oculto;
                    if (line[i] == '1')
                    {
                        map_act[j, i] = tipos.pared;
                    }
                    else if (line[i] == '0')
                    {
                        map_act[j, i] = tipos.pastilla;
                        numPastillas++;
                    }
                    else if (line[i] == '2') // Power pellet
                    {
                        map_act[j, i] = tipos.power;
                        numPastillas++;
                    }
                    else if (line[i] == '3') // Marca de sitio inicial del jugador
                    {
                        map_act[j, i] = tipos.vacio;
                        init_pac.X = i; init_pac.Y = j;
                    }
                    else if (line[i] == '4') // Marca de posición de inicio de un fantasma
                    {
                        map_act[j, i] = tipos.vacio;
                        init_fan[cfan].X = i; init_fan[cfan].Y = j;
                        cfan++;
                    }
                    else
                    {
                        map_act[j, i] = tipos.vacio;
                    }
                }
                j++;
            }
            tr.Close();
            // numRestantes counts down as pellets are eaten. numPastillas - numRestantes is the
            // number eaten so far.
            numRestantes = numPastillas;
        }

        /// <summary>
        /// Must be called before actualizaMapa or reloadMapa, because both use sb and tex_map.
        /// </summary>
        public void getTexturas(ref SpriteBatch _sb, ref Texture2D _pastilla,
            ref Texture2D _power, ref Texture2D overlay, Vector2 _origen)
        {
            pastilla = _pastilla;
            power = _power;
            origen = _origen;
            sb = _sb;
            tex_map = overlay;
            resetVisual();
        }


        /// <summary>
        /// Reveals the window from x-vision up to x+vision-1, e.g. vision 3 around column 5 covers
        /// columns 2 to 7. Pellets in view are drawn every frame and the overlay is drawn last, so
        /// must be called between Begin and End of sb.
        /// </summary>
        public void actualizaMapa(int x, int y)
        {
            // Rango de visión.
            int x2 = x + vision, y2 = y + vision;
            x -= vision;
            y -= vision;

            // Impedimos que superen...
            if (x < 0) x = 0;
            if (y < 0) y = 0;
            if (x2 > tamx) x2 = tamx;
            if (y2 > tamy) y2 = tamy;
            // y que los índices estén fuera, para no petar los arrays.
            int i, j;
            bool redibujar = false;
            Color col = Color.Yellow;
            for (i = x; i < x2; i++)
            {
                for (j = y; j < y2; j++)
                {
                    // compara la zona de rango con el mapa real,
                    // y si cambia, actualiza.
                    if (map_visible[j, i] != map_act[j, i])
                    {
                        // A cleared cell goes transparent, so the level drawn beneath shows
                        // through the black canvas.
                        despejarCelda(i, j);
                        map_visible[j, i] = map_act[j, i];
                        if (map_visible[j, i] == tipos.pastilla ||
                            map_visible[j, i] == tipos.power)
                        {
                            dibujaPildora(ref col, i, j);
                        }
                        redibujar = true;
                    }
                    // En los dos casos, siempre se dibujan aquí las píldoras o powers.
                    if (map_visible[j, i] == tipos.pastilla)
                    {
                        sb.Draw(pastilla,
                            new Vector2((float)(i * celda) + celdamitad,
                                (float)(j * celda) + celdamitad),
                            null, Color.Yellow, 0f, origen, 1.0f, SpriteEffects.None, 0f);
                    }
                    else if (map_visible[j, i] == tipos.power)
                    {
                        sb.Draw(power,
                            new Vector2((float)(i * celda) + celdamitad,
                                (float)(j * celda) + celdamitad),
                            null, Color.Yellow, 0f, origen, 1.0f, SpriteEffects.None, 0f);
                    }
                }

            }
            // Uploads the canvas only when a cell changed, so it does not copy the whole canvas
            // every frame.
            if (redibujar)
            {
                tex_map.SetData(dib_col); // Envía el canvas actualizado a HW.
            }

            // Fog of war.
            col = Color.LightYellow;
            sb.Draw(tex_map, new Vector2(0, 0), col);

        }



        // Comprueba muros
        public bool pared(int x, int y)
        {
            // Fuera de rango, sí pared siempre.
            if (x < 0 || y < 0 || x >= tamx || y >= tamy)
                return true;
            // Cells outside the grid count as walls, so path searches never leave the map.
            return (map_act[y, x] == tipos.pared);
        }

        public int pildora(int x, int y)
        {
            // Pildora, power, u otra cosa
            if (x < 0 || y < 0 || x >= tamx || y >= tamy)
                return 0; // fuera de rango
            if (map_act[y, x] == tipos.pastilla)
                return 1;
            if (map_act[y, x] == tipos.power)
                return 2;
            return 0;
        }

        /// <summary>
        /// Expects a coordinate inside the grid. Returns the total eaten so far, not 1, and returns
        /// 0 when the cell has no pellet.
        /// </summary>
        public int comePildora(int x, int y)
        {
            // Come y devuelve número pildoras comidas.
            if (map_act[y, x] == tipos.pastilla ||
                map_act[y, x] == tipos.power)
            {
                map_act[y, x] = tipos.vacio;
                numRestantes--;
                return (numPastillas - numRestantes);
            }
            return 0;
        }

        /// <summary>
        /// Returns {x, y} of a pellet. Returns {0, 0} when no pellet is left.
        /// </summary>
        public int[] siguientePildora(int x, int y, bool tipo)
        {
            int[] sp = new int[2];
            int i = x; int j = y;
            if (tipo == true)
            {
                // The break only leaves the inner loop, so this branch ends on the last row that
                // has a pellet, at the first pellet in that row.
                for (j = 0; j < tamy; j++)
                {
                    for (i = 0; i < tamx; i++)
                    {
                        if (pildora(i, j) > 0)
                        {
                            sp[0] = i; sp[1] = j;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Scans forward in reading order from the cell after (x, y), wrapping at the end,
                // and finds the closest pellet in that order. If none is found it comes back to
                // the start and stops.
                do
                {
                    i++;
                    if (i >= tamx)
                    {
                        i = 0;
                        j++;
                        if (j >= tamy) j = 0;
                    }
                    if (pildora(i, j) > 0)
                    {
                        sp[0] = i; sp[1] = j;
                        break;
                    }
                } while (i != x || j != y);
            }
            return sp;
        }
    }
}
