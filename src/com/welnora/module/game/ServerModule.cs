/*
 * One game server's host, port, name, id and status code.
 */
namespace com.welnora.module.game {
    public class ServerModule {
        /// <summary>
        /// These are the values for status. They are distinct codes from 1 to 8, so status holds
        /// one code at a time.
        /// </summary>
        public const int OPENED = 1;
        public const int SERVICE = 2;
        public const int TEST = 3;
        public const int CLOSED = 4;
        public const int FLUENT = 5;
        public const int NORMAL = 6;
        public const int FULLED = 7;
        public const int PLATFORM_TEST = 8;

        public string host;
        public int port;
        public string name;
        public string serverid;
        public int status;
    }
}
