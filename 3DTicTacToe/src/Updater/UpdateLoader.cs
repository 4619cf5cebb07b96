/*
 * Keeps the update manifest's location as a constant, alongside a WebClient field for HTTP
 * downloads.
 */
using System.Net;

namespace _3DTicTacToe.Updater
{
    class UpdateLoader
    {
        private const string updateUrl = "http://updates.example/update/UpdateManifest.xml";

        private readonly WebClient _client;

        public UpdateLoader()
        {
        }
    }
}
