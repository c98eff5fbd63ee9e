// The start: stands in for IIS, which hosted Service1.svc. It opens the endpoint that App.config
// describes (basicHttpBinding on http://127.0.0.1:8080/Service1.svc) and serves until it is stopped.
using System;
using System.ServiceModel;
using System.Threading;

namespace mCourier_WCF
{
    public class Program
    {
        public static void Main()
        {
            using (ServiceHost host = new ServiceHost(typeof(Service1)))
            {
                host.Open();
                Console.WriteLine("Service1 listening on " + host.BaseAddresses[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
