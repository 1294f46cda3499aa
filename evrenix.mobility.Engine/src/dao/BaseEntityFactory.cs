/*
 * Supplies factories with a shape type taken from the class name of T, computed once and cached,
 * plus an Entity property that gives a typed view of the base Persistent object.
 */
using data;
using tools;

namespace dao {
    public abstract class BaseEntityFactory<T> : BaseFactory where T : DomainObject {

        #region ShapeType
        string shapeType = null;
        /// <summary>
        /// ShapeType du <see cref="T"/> entity
        /// </summary>
        public string ShapeType {
            get {
                if (shapeType == null) {
                    shapeType = typeof(T).Name;
                }
                return shapeType;
            }
        }
        #endregion
        #region Entity
        public T Entity { get => (T)this.Persistent; set => this.Persistent = value; }
        #endregion
    } // Fin class BaseEntityFactory<T>
}
