/*
 * Carries a service reply: the entities received, which the setter keeps non-null by rejecting
 * null, and a response code.
 */
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Service
{
	public class EntitiesResponseVo
	{
		public EntitiesResponseVo()
		{}
		
		private Entities _entities = new Entities();

		public Entities Entities
		{
			get { return _entities; }
			set {
				if (null == value) {
					throw new VoException("entities cannot be null, try setting 'new Entitities()'");
				}
				_entities = value;
			}
		}
		
		public ServiceResponseCode ServiceResponseCode;
	}
}
