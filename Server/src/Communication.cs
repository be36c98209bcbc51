/*
 * Gives lazy, thread-safe access to a single shared Communication object through double-checked
 * locking; the public constructor still lets other instances be made directly.
 */
using Infra.ConnectionObjects;
using RJCP.IO.Ports;
using Server.Events;
using System.IO.Ports;
using System.Management;
using System.Media;
namespace Server
{
    public class Communication
    {
        /// singleton instance of Communication class
        private static volatile Communication instance;

        private static readonly object lockObj = new object();
        /// Method returns an instance of Communication object
        public static Communication Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObj)
                    {
                        // The second check stops two threads that both saw null from each creating
                        // an instance.
                        if (instance == null)
                        {
                            instance = new Communication();
                        }
                    }
                }
                return instance;
            }
        }
        public  Communication()
        {
        }
        
        
    }
}
