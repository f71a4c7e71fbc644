/*
 * Loads the active career features for the injected career level. It calls GetElements on
 * "career_feature" with an empty shard and the filters active = 1 and career_level. A loading
 * indicator covers the request. The list of CareerFeatureEntity objects is dispatched, and it is
 * empty when nothing matches.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;

    public class DeliverCareerFeaturesCommand : RemoteCommand
    {
        private const string LoadingId = "deliverCareerFeatures";

        [Inject]
        public int CareerLevel { get; set; }

        [Inject]
        public CareerFeaturesEntityResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public DeliverCareerFeaturesCommand(){}

        public override void Execute()
        {
            // The level as text, for example "5", is the exclusive key. Different levels can load
            // at the same time, but the same level cannot be requested twice at once.
            if (StartExclusive(this, this.CareerLevel.ToString()))
            {
                this.ViewController.ShowLoading(LoadingId);

                this.Service.GetElements(
                    "career_feature",
                    string.Empty,
                    new Dictionary<string, object>
                    {
                        { "active", 1 },
                        { "career_level", this.CareerLevel },
                    },
                    this.OnResponse);
            }
        }

        protected void OnResponse(EntitiesResponseVo vo)
        {
            var result = new List<CareerFeatureEntity>();
            if (vo.Entities.Count > 0)
            {
                foreach (Entity entity in vo.Entities)
                {
                    if (entity.Type != "career_feature") continue;
                    result.Add(new CareerFeatureEntity(entity));
                }
            }

            // Listeners receive the list before the loading indicator stops and the key is
            // released.
            this.ResponseSignal.Dispatch(result);
            this.ViewController.StopLoading(LoadingId);
            EndExclusive(this, this.CareerLevel.ToString());
        }

    } // class
} // namespace
