/*
 * Abstract base that holds one entity and reads its Type and Id from that entity on every access.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    public abstract class  EntityChangedVo
    {
        protected EntityChangedVo(IEntity entity)
        {
            this.Entity = entity;
        }

        public string Type
        {
            get
            {
                return this.Entity.Type;
            }
        }

        public string Id
        {
            get
            {
                return this.Entity.Id;
            }
        }

        /// <summary>
        /// Only this class or a subclass can set this, and Type and Id throw if it is null.
        /// </summary>
        public IEntity Entity { get; protected set; }
    }
}
