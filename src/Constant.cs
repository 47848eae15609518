/*
 * Names each service area with a pair of strings: a group name and a short module key. The module
 * keys match the literals that the client classes pass to BaseClient, such as "file", "log" and
 * "user".
 */
namespace Rendanix.Service
{
    public static class Constant
    {
        #region 用户中心

        public const string UserGroupName = "UserCenter";

        /// <summary>
        /// Three clients share this "user" key: online user, organization and user. Changing the
        /// value here does not change their literal constructor arguments.
        /// </summary>
        public const string UserModule = "user";

        #endregion

        #region 日志管理

        public const string LogGroupName = "Logging";

        public const string LogModule = "log";

        #endregion

        #region 参数配置

        public const string ConfigGroupName = "Configuration";

        public const string ConfigModule = "config";

        #endregion

        #region 缓存管理


        public const string CacheGroupName = "Cache";

        /// <summary>
        /// The module keys are lowercase short forms, while the group names are PascalCase words.
        /// </summary>
        public const string CacheModule = "cache";
        #endregion

        #region 文件管理

        public const string FileGroupName = "File";

        public const string FileModule = "file";

        #endregion

        #region 费用报销模块

        /// <summary>
        /// 服务分组
        /// </summary>
        public const string ReimbursementGroupName = "Reimbursement";

        /// <summary>
        /// 服务模块
        /// </summary>
        public const string ReimbursementModule = "reimb";
        #endregion

        #region 就诊人模块

        public const string PatientGroupName = "Patient";

        public const string PatientModule = "patient";

        #endregion
    }
}
