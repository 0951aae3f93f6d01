/*
 * Generic singleton base whose single instance is created when the type is first initialized, not
 * on first access. Subclasses must implement SingletonCreate and SingletonDestroy.
 */
namespace DorreZa.Core
{
    public abstract class Singleton<T> where T : new()
    {
        #region 公有属性、方法

        public static T Instance
        {
            get
            {
                return instance;
            }
        }



        /// <summary>
        /// 单例创建
        /// </summary>
        public abstract void SingletonCreate();

        /// <summary>
        /// 单例释放
        /// </summary>
        public abstract void SingletonDestroy();

        #endregion

        #region 私有类成员

        /// <summary>
        /// 继承类
        /// </summary>
        protected Singleton()
        {
            
        }

        /// <summary>
        /// For a reference type default(T) is null, so new T() is created; for a value type the
        /// default value itself is used.
        /// </summary>
        private static T instance = default(T) == null ? new T() : default(T);

        #endregion
    }
}
