using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace zenrobex
{
    /// <summary>
    /// One instance steers one actor, jug, along a route held in reverse order in camino, so the
    /// next move is always taken from the end of the list.
    /// </summary>
    class IA
    {
        // Solo se asigna a los fantasmas y a los players que son
        // cpu determinan si son cpu o humano, el resto del código no importa.
        List<dat_jugador.direcciones> camino = new List<dat_jugador.direcciones>();
        dat_jugador jug;
        Random r;
        bool caminando;
        mapa map;
        int inicial;
        int dx;
        int dy;
        bool[,] origboolmap;
        bool[,] boolmap;
        int caminoRestante;
        int intentos;
        int sentido = 1;
        int lencamino = 15;

        public IA(ref dat_jugador jugador, ref mapa _map)
        {
            jug = jugador;
            // Una semilla distinta para cada IA.
            r = new Random();
            map = _map;
            origboolmap = new bool[map.tamy, map.tamx];
            boolmap = new bool[map.tamy, map.tamx];
            // Each actor gets a search depth from 15 to 22 steps (Next excludes the upper bound),
            // so routes differ between ghosts.
            lencamino = r.Next(lencamino, lencamino + 8);
            // The wall grid is captured once. Walls are assumed not to change after the IA is
            // built.
            createBoolMap();
        }

        void createBoolMap()
        {
            for (int j = 0; j < map.tamy; j++)
            {
                for (int i = 0; i < map.tamx; i++)
                {
                    origboolmap[j, i] = map.pared(i, j);
                }
            }
        }

        int distancia(ref dat_jugador j1, ref dat_jugador j2)
        {
            return Math.Abs(j1.x - j2.x) + Math.Abs(j1.y - j2.y);
        }

        void copyBoolMap()
        {
            for (int i = 0; i < map.tamx; i++)
            {
                for (int j = 0; j < map.tamy; j++)
                {
                    boolmap[j, i] = origboolmap[j, i];
                }
            }
        }

        /// <summary>
        /// Depth-first search from the actor's cell to (cx, cy). dx and dy are reused here as the
        /// target cell, not as pixel offsets.
        /// </summary>
        void crearCamino(int cx, int cy)
        {
            camino.Clear();
            copyBoolMap();

            caminoRestante = lencamino;
            dx = cx; dy = cy;

            // en vez de salir desde arriba, salir desde el más próximo
            // a la izquierda o a la derecha.
            elegirPartida();
            // The loop runs three times, with intentos at 2, 1 and 0. elegirPartida gives the same
            // order on each retry, so a retry only differs through the depth rule in paso.
            intentos = 2; // Dos vueltas, una izq-der, y otra der-izq.
            while (intentos >= 0)
            {
                // If every attempt fails, camino stays empty.
                if (paso(jug.cx, jug.cy) == true)
                    return;
                elegirPartida();
                copyBoolMap();
                intentos--;
            }
        }

        void elegirPartida()
        {
            // Salir por arriba o por abajo, eligiendo
            // que antes mirar primero a izquierda o derecha.
            if (dy < jug.cy)
            {
                inicial = 0; // Primero busca por arriba.
                if (dx > jug.cx) sentido = 1; // Y va a la derecha.
                else sentido = -1; // Y va a la izquierda.
            }
            else
            {
                inicial = 2; // Primero intenta por abajo.
                if (dx > jug.cx) sentido = -1; // Y a la izquierda.
                else sentido = 1; // Y a la derecha.
            }
        }

        bool ocupado(int x, int y)
        {
            if (x < 0 || y < 0 || x >= map.tamx || y >= map.tamy)
            {
                return true;
            }
            return boolmap[y, x];
        }

        bool paso(int cx, int cy)
        {
            dat_jugador.direcciones ndir;
            ndir = dat_jugador.direcciones.parado;
            // When the depth runs out with intentos at 1, the search reports success with a
            // partial route, and the actor walks that far towards the target.
            if (caminoRestante <= 0)
            {
                // Suicidio :P ??
                if (intentos == 1)
                    return true;
                return false;
            }
            if (cx == dx && dy == cy)
            {
                // Ha llegado destino.
                camino.Add(ndir);
                return true;
            }
            // Intenta ir en todos los sentidos posibles.
            int sent = inicial;
            caminoRestante--;
            // Marks the cell so it cannot be visited twice on the current branch. The end of paso
            // clears it on backtrack so other branches can still use it.
            boolmap[cy, cx] = true; // Marca la celda, impidiendo llegar antes 
            // por el mismo camino.
            do
            {
                switch (sent)
                {
                    case 0: // Por arriba
                        if (!ocupado(cx, cy - 1))
                        {
                            if (paso(cx, cy - 1) == true)
                            {
                                ndir = dat_jugador.direcciones.arriba;
                                camino.Add(ndir);
                                return true;
                            }
                        }
                        break;
                    case 1: // derecha
                        if (!ocupado(cx + 1, cy))
                        {
                            if (paso(cx + 1, cy) == true)
                            {
                                ndir = dat_jugador.direcciones.derecha;
                                camino.Add(ndir);
                                return true;
                            }
                        }
                        break;
                    case 2: // abajo
                        if (!ocupado(cx, cy + 1))
                        {
                            if (paso(cx, cy + 1) == true)
                            {
                                ndir = dat_jugador.direcciones.abajo;
                                camino.Add(ndir);
                                return true;
                            }
                        }
                        break;
                    case 3: // izquierda
                        if (!ocupado(cx - 1, cy))
                        {
                            if (paso(cx - 1, cy) == true)
                            {
                                ndir = dat_jugador.direcciones.izquierda;
                                camino.Add(ndir);
                                return true;
                            }
                        }
                        break;
                }
                // Cambiar al siguiente sentido posible.
                sent = sent + sentido;
                if (sent < 0) sent = 3; // Si pasa de 0, izquierda, sent = 3 (izquierda).
                if (sent > 3) sent = 0; // Si pasa de 3, derecha, sent = 0 (arriba).
            } while (sent != inicial);
            boolmap[cy, cx] = false;
            caminoRestante++;
            return false;
        }

        /// <summary>
        /// Runs only when the actor is centred in a cell. Takes one move from the route per call,
        /// and plans a new route once the last one is used up.
        /// </summary>
        public void siguiente(ref dat_jugador pac, bool power)
        {
            // Calcula una manera de llegar y devuelve la dirección siguiente.
            // El jugador si puede influir sólo si no está en medio de una celda.
            if (!jug.estaCero()) return; // no puede mientras no esté centrado en la celda.
            if (caminando)
            {
                // On reaching the target the route is cleared, then the empty-list branch below
                // stops the walk.
                if (dx == jug.cx && dy == jug.cy)
                {
                    caminando = false;
                    resetCamino();
                }
                // Todavía no ha terminado?
                if (camino.Count() > 0)
                {
                    jug.dir_actual = camino[camino.Count() - 1];
                    camino.RemoveAt(camino.Count() - 1);
                    return;
                }
                else
                {
                    // Ha terminado.
                    caminando = false;
                    return;
                }
            }
            // Estaba quieto mientras no encontraba camino.
            if (jug.tipo == dat_jugador.tipos.fantasma)
            {
                crearCamino(pac.cx, pac.cy);
            }
            else // pacman
            {
                int[] sp = new int[2];
                // Values 5 to 9 use the reading-order scan and values 0 to 4 use the
                // forward-from-here scan, about 50/50.
                if (r.Next(0, 10) > 4) // Random para que no sea tan matemáticamente lógica la busqueda
                {
                    sp = map.siguientePildora(jug.cx, jug.cy, true);
                    // por X.
                }
                else
                {
                    sp = map.siguientePildora(jug.cx, jug.cy, false);
                    // por Y.
                }
                crearCamino(sp[0], sp[1]);
            }
            // If the search found no route, camino is empty: the actor waits and searches again on
            // the next call.
            if (camino.Count() == 0)
                return;
            caminando = true;
            jug.dir_actual = camino[camino.Count() - 1];
            camino.RemoveAt(camino.Count() - 1);
        }

        public void resetCamino()
        {
            caminando = false;
            camino.Clear();
        }


        void aleatorio__crearCamino(int cx, int cy)
        {
            // Genera un camino aleatorio desde jug.cx, jug.cy
            // para que el jugador lo recorra (o no).
            camino.Clear();
            dat_jugador.direcciones dir = dat_jugador.direcciones.parado;
            int i;
            bool noesta = false;
            // Next(0, 3) never gives 3, so the first try is never right. Right is reached only by
            // stepping on from left.
            i = r.Next(0, 3);

            // Loops forever if the actor is walled in on all four sides.
            while (!noesta)
            {
                switch (i)
                {
                    case 0: // Arriba
                        if (!map.pared(jug.cx, jug.cy - 1))
                        {
                            noesta = true;
                            dir = dat_jugador.direcciones.arriba;
                        }
                        break;
                    case 1: // Abajo
                        if (!map.pared(jug.cx, jug.cy + 1))
                        {
                            noesta = true;
                            dir = dat_jugador.direcciones.abajo;
                        }
                        break;
                    case 2: // Izquierda
                        if (!map.pared(jug.cx - 1, jug.cy))
                        {
                            noesta = true;
                            dir = dat_jugador.direcciones.izquierda;
                        }
                        break;
                    case 3: // Derecha
                        if (!map.pared(jug.cx + 1, jug.cy))
                        {
                            noesta = true;
                            dir = dat_jugador.direcciones.derecha;
                        }
                        break;
                }
                if (!noesta)
                {
                    i++;
                    i %= 4;
                }
            }
            // Añade el primer valor de dirección.
            camino.Add(dir);

            // Ahora intenta ir en una direcc. aleatoria repitiendo varias veces,
            // sin repetir la dirección anterior.
            int j;
            // Every check uses the actor's current cell rather than a moving one, so each step
            // only avoids repeating the previous direction. The route is not actually walked on
            // the grid.
            for (j = 0; j < lencamino; j++)
            {
                i = r.Next(0, 3);
                noesta = false;
                while (!noesta)
                {
                    switch (i)
                    {
                        case 0: // Arriba
                            if (!map.pared(jug.cx, jug.cy - 1) && camino[camino.Count() - 1] !=
                                dat_jugador.direcciones.arriba)
                            {
                                noesta = true;
                                dir = dat_jugador.direcciones.arriba;
                            }
                            break;
                        case 1: // Abajo
                            if (!map.pared(jug.cx, jug.cy + 1) && camino[camino.Count() - 1] !=
                                dat_jugador.direcciones.abajo)
                            {
                                noesta = true;
                                dir = dat_jugador.direcciones.abajo;
                            }
                            break;
                        case 2: // Izquierda
                            if (!map.pared(jug.cx - 1, jug.cy) && camino[camino.Count() - 1] !=
                                dat_jugador.direcciones.izquierda)
                            {
                                noesta = true;
                                dir = dat_jugador.direcciones.izquierda;
                            }
                            break;
                        case 3: // Derecha
                            if (!map.pared(jug.cx + 1, jug.cy) && camino[camino.Count() - 1] !=
                                dat_jugador.direcciones.derecha)
                            {
                                noesta = true;
                                dir = dat_jugador.direcciones.derecha;
                            }
                            break;
                    }
                    // Si no ha valido la direccion, incrementa la i para
                    // que lo pruebe el siguiente while, mientras no valga.
                    if (!noesta)
                    {
                        i++;
                        i %= 4;
                    }
                }
                // Y se anota el siguiente valor para la siguiente iteracion del for
                camino.Add(dir);
            }
        }
    }
}
