/*
 * Holds model objects in one dictionary keyed by their Id and looks them up by id, by type or by
 * club id. Lookups by type scan the values and return the first match in the dictionary's
 * enumeration order. With several objects of one type, the code does not fix which one comes back.
 * Clear empties the store but carries a CardsAggregate and, by default, a TranslationEntity
 * across.
 */
using System.Collections.Generic;

using strange.extensions.injector.api;

namespace ELVABEX.MVCS.Model
{
    [Implements(typeof (IDataStorage), InjectionBindingScope.SINGLE_CONTEXT)]
    public class DataStorage : IDataStorage
    {
        protected readonly Dictionary<string, IModel> Dict = new Dictionary<string, IModel>();

        public bool IsLoggedIn { get; set; }

        public DataStorage()
        {
        }

        public T Get<T>(string id) where T : class, IModel
        {
            IModel element;
            // TryGetValue leaves element null for an unknown id, and the as cast gives null for a
            // wrong type, so both cases return null.
            Dict.TryGetValue(id, out element);

            return element as T;
        }

        public T Get<T>() where T : class, IModel
        {
            foreach (var entry in Dict.Values)
            {
                var element = entry as T;

                if (element != null)
                    return element;
            }
            return null;
        }

        public T GetByClubId<T>(string clubId) where T : class, IClubDependent
        {
            foreach (var entry in Dict.Values)
            {
                var element = entry as T;

                if (element != null && clubId == element.GetClubId())
                    return element;
            }
            return null;
        }

        public void Add(IModel element)
        {
            // Duplicate ids are passed to Precondition.Check. AddOrUpdate overwrites existing ids
            // before it reaches this call.
            Precondition.Check(Dict.ContainsKey(element.Id) == false, "element with this Id '" + element.Id + "' already exists");

            Dict.Add(element.Id, element);
        }

        public IModel AddOrUpdate(IModel element)
        {
            if (Dict.ContainsKey(element.Id))
                Dict[element.Id] = element;
            else
                Add(element);

            return element;
        }

        public bool RemoveById(string id)
        {
            return Dict.Remove(id);
        }

        public void Clear(bool keepTranslation = true)
        {
            // Both are read before Dict.Clear. Re-adding them afterwards can't collide, because
            // the dictionary is then empty.
            var cardsAggregate = Get<CardsAggregate>();
            TranslationEntity translation = null;
            if (keepTranslation)
            {
                translation = Get<TranslationEntity>();
            }
            Dict.Clear();
            if (cardsAggregate != null)
                Add(cardsAggregate);
            if (translation != null)
                Add(translation);
        }
    }
}
