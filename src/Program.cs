namespace zenrobex
{
    /// <summary>
    /// The main class.
    /// Clase principal.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// Función por la que empieza todo :).
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game when Run returns releases its graphics resources even if Run
            // throws.
            using (var game = new Game1())
                game.Run();
        }
    }
}
