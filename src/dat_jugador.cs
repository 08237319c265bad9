using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace zenrobex
{
    /// <summary>
    /// Holds one actor's state, eater or ghost. Pixel position is always rebuilt from cell plus
    /// offset, so cx, cy and dx, dy are the source of truth.
    /// </summary>
    class dat_jugador
    {
        // Almacena la orientación del jugador con respecto a un observador, el mapa.
        public enum direcciones { parado, arriba, abajo, izquierda, derecha };
        public enum estados { normal, dopado };
        public enum tipos { fantasma, pacman };
        const int celda = 32; // Tamaño de celda.
        const int celdamedios = celda / 2;
        public int puntos;
        public int cx, cy; // Celdas X e Y.
        public int despl = 2; // Desplazamiento por frame.
        public int dx, dy; // Desplazamiento sobre la posición base.
        public int x, y; // X e Y fijado a coordenadas del mapa,
        // es decir X entre 0 a 640, 480 en el caso de 20x15.
        public Vector2 posicion; // Vector de XY.
        /// <summary>
        /// Rotation and drawing pivot sit 3 pixels short of the half cell, 13,13 for 32-pixel
        /// cells.
        /// </summary>
        public Vector2 origen = new Vector2(celdamedios - 3, celdamedios - 3);
        public Color color;
        public float rotacion;
        public direcciones dir_actual, dir_siguiente;
        public tipos tipo;
        public estados estado;
        public IA ia;

        public dat_jugador(int celdaX, int celdaY, tipos Tipo,
            Color _color, IA _ia)
        {
            cx = celdaX;
            cy = celdaY;
            // Centre of a cell in pixels, e.g. cell 2 gives 2*32+16 = 80.
            x = (celdaX * celda) + celdamedios;
            y = (celdaY * celda) + celdamedios;
            posicion.X = x;
            posicion.Y = y;
            color = _color;
            tipo = Tipo;
            ia = _ia;
        }

        /// <summary>
        /// Leaves ia null, so the actor is steered by input until setIA is called.
        /// </summary>
        public dat_jugador(int celdaX, int celdaY, tipos Tipo,
            Color _color)
        {
            cx = celdaX;
            cy = celdaY;
            x = (celdaX * celda) + celdamedios;
            y = (celdaY * celda) + celdamedios;
            posicion.X = x;
            posicion.Y = y;
            color = _color;
            tipo = Tipo;
        }

        public void setIA(ref IA _ia)
        {
            ia = _ia;
        }

        /// <summary>
        /// Offsets run from -16 to 16 around the cell centre. Passing 16 moves to the next cell and
        /// restarts at -16, so the pixel position stays continuous.
        /// </summary>
        public void desplazar(int nx, int ny)
        {
            dx += nx;
            dy += ny;

            // Cambia de celda si es necesario, hacia adelante o hacia atrás.
            // Los condicionales se aseguran de que no desplaza más allá
            // de una celda, por si hay redondeos.
            if (dx > celdamedios) { cx++; dx = -celdamedios; }
            else if (dx < -celdamedios) { cx--; dx = celdamedios; }
            else if (dy > celdamedios) { cy++; dy = -celdamedios; }
            else if (dy < -celdamedios) { cy--; dy = celdamedios; }

            // Fija el desplazamiento a X e Y
            x = (cx * celda) + dx + celdamedios;
            // Worked example: cx 3, dx -16 gives 3*32-16+16 = 96, the left edge of cell 3.
            y = (cy * celda) + dy + celdamedios;
            posicion.X = x;
            posicion.Y = y;
        }

        /// <summary>
        /// Turning is allowed at a cell centre, or when reversing on an even offset, so movement
        /// stays on the 2-pixel step grid.
        /// </summary>
        public bool puedeCambiarDireccion()
        {
            // Puede cambiar totalmente siempre que tenga en cero el deszplazamiento.
            if (dx == 0 && dy == 0) return true;

            // Si no tiene en cero pero va en sentido contrario puede cambiar.
            bool sentidocontrario = false;
            if (dir_actual == direcciones.arriba
                    && dir_siguiente == direcciones.abajo)
                sentidocontrario = true;
            if (dir_actual == direcciones.abajo
                    && dir_siguiente == direcciones.arriba)
                sentidocontrario = true;
            if (dir_actual == direcciones.izquierda
                    && dir_siguiente == direcciones.derecha)
                sentidocontrario = true;
            if (dir_actual == direcciones.derecha
                    && dir_siguiente == direcciones.izquierda)
                sentidocontrario = true;
            // With despl 2 the offsets stay even from a centred start, so the parity test only
            // fails after an odd step.
            if (sentidocontrario && dx % 2 == 0 && dy % 2 == 0)
                return true;
            return false;
        }

        public bool estaCero()
        {
            if (dx == 0 && dy == 0) return true;
            return false;
        }

        /// <summary>
        /// Puts the actor back on its start cell, centred and stopped. numfan indexes init_fan, so
        /// it must be below the ghost count the map loaded.
        /// </summary>
        public void setPosA(tipos tip, ref mapa map, int numfan)
        {
            // al entrar les dejo en el medio de una celda.
            dx = 0; dy = 0;
            rotacion = 0;
            if (tip == tipos.pacman)
            {
                cx = (int)map.init_pac.X;
                cy = (int)map.init_pac.Y;
            }
            else if (tip == tipos.fantasma)
            {
                cx = (int)map.init_fan[numfan].X;
                cy = (int)map.init_fan[numfan].Y;
            }
            x = (cx * celda) + celdamedios;
            y = (cy * celda) + celdamedios;
            posicion.X = x;
            posicion.Y = y;
            dir_actual = direcciones.parado; // Espera.
            dir_siguiente = direcciones.parado;
        }
    }
}
