/*
 * Delivers a club's formation presets. It uses the copy in DataStorage cached under RequestVo.Id,
 * or otherwise calls GetElements on "formation_preset" filtered by the id's row part, on the id's
 * shard, sorted by "slot" ascending. A fetched set is accepted only when exactly PresetsPerClub
 * preset entities arrive; otherwise an error is logged and a null aggregate is sent. ChangedSignal
 * carries the result on every path, and a fetched aggregate is not stored here.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;
    using UnityEngine;

    public class DeliverFormationPresetAggregateCommand : RemoteCommand
    {
        private const string LoadingId = "deliverFormationPresets";

        [Inject]
        public FormationPresetAggregateChangedSignal ChangedSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public FormationPresetAggregateRequestSignal RequestSignal { get; set; }

        [Inject]
        public FormationPresetRequestVo RequestVo { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        /// <summary>
        /// Holds the cached aggregate found in Execute; OnResponse builds its own aggregate and
        /// does not touch this field.
        /// </summary>
        private FormationPresetAggregate _formationPresets;

        public override void Execute()
        {
            if (!StartExclusive(this, RequestVo.Id)) return;

            _formationPresets = this.DataStorage.Get<FormationPresetAggregate>(this.RequestVo.Id);
            if (this._formationPresets == null)
            {
                this.ViewController.ShowLoading(LoadingId);
                // Sorting by "slot" ascending puts the presets in slot order, so array index 0
                // receives the lowest slot.
                Service.GetElements("formation_preset",
                Entity.ExtractShardId(this.RequestVo.Id),
                new Dictionary<string, object>() { { "club_id", Entity.ExtractRowId(this.RequestVo.Id) } },
                OnResponse,
                0, 0, "slot", "asc");
            }
            else
            {
                this.ChangedSignal.Dispatch(new FormationPresetAggregateVo(this._formationPresets));
                EndExclusive(this, this.RequestVo.Id);
            }
        }

        public void OnResponse(EntitiesResponseVo vo)
        {
            FormationPresetAggregate presetAggregate = null;
            if (vo.Entities.Count > 0)
            {
                int count = 0;
                // The array has room for six items; a seventh "formation_preset" entity is counted
                // but not stored.
                FormationPresetEntity[] items = new FormationPresetEntity[FormationPresetAggregate.PresetsPerClub];
                foreach (var entity in vo.Entities)
                {
                    if (entity.Type != "formation_preset") continue;
                    FormationPresetEntity item = new FormationPresetEntity(entity);
                    // Each preset is tagged with the shard part of the request id, the same shard
                    // the query ran on.
                    item.FormationPresetDB = Entity.ExtractShardId(this.RequestVo.Id);
                    if (count < items.Length) items[count] = item;
                    count++;
                }

                // Only an exact count builds the aggregate; one preset short or one over logs the
                // error and sends a Vo holding null.
                if (count == FormationPresetAggregate.PresetsPerClub)
                {
                    // The club id comes from the first preset, the lowest slot given the sort
                    // order.
                    presetAggregate = new FormationPresetAggregate(items[0].ClubId, items);
                }
                else
                {
                    Debug.LogError("DeliverFormationPresetAggregateCommand - Inconsistent Presets");
                }
            }

            this.ChangedSignal.Dispatch(new FormationPresetAggregateVo(presetAggregate));
            this.ViewController.StopLoading(LoadingId);
            EndExclusive(this, this.RequestVo.Id);
        }

    } // class
} // namespace
