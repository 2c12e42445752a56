using System.DirectoryServices;

namespace MyHelper
{
    /// <summary>
    /// Active dirctory service interface 帮助类
    /// </summary>
    public class ADSIHelper
    {

    }
}
