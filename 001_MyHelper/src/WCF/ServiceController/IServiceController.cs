/*
 * WCF contract for remote control of Windows services and of the machine itself. Service
 * operations take the token returned by GetToken; the reboot, shutdown and power-off operations
 * take no token.
 */
using System.ServiceModel;

namespace MyHelper.WCF.ServiceController
{
    [ServiceContract]
    public interface IServiceController
    {
        /// <summary>
        /// GetToken
        /// suppose user , password correct , return token to be passed to other function
        /// </summary>
        /// <param name="username"></param>
        /// <param name="sign">md5 digest</param>
        /// <returns></returns>
        [OperationContract]
        string GetToken(string username, string sign);

        /// <summary>
        /// WindowsServiceInfo here resolves to the type declared in this namespace, not the one in
        /// MyHelper.Model.
        /// </summary>
        [OperationContract]
        WindowsServiceInfo[] GetServiceList(string strToken);

        [OperationContract]
        WindowsServiceInfo GetService(string strToken, string servicename);

        [OperationContract]
        bool ServiceStart(string strToken, string servicename);

        [OperationContract]
        bool ServiceStop(string strToken, string servicename);

        [OperationContract]
        void Reboot();

        [OperationContract]
        void Shutdown();

        [OperationContract]
        void PowerOff();
    }
}
