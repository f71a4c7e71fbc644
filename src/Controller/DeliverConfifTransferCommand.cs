/*
 * Delivers the transfer configuration. It uses the copy in DataStorage when stored, or otherwise
 * calls GetInfo with the "configTransfer" context. Either way it dispatches a
 * ConfigTransferEntityVo on ChangedSignal, and the same context string keys the exclusive run.
 */
namespace ELVABEX.MVCS.Controller
{
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;

    public class DeliverConfifTransferCommand : RemoteCommand
    {
        private const string RequestContext = "configTransfer";

        [Inject]
        public ConfigTransferChangedSignal ChangedSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        public override void Execute()
        {
            if (!StartExclusive(this, RequestContext))
            {
                return;
            }

            var data = this.DataStorage.Get<ConfigTransferEntity>();
            if (data == null)
            {
                this.Service.GetInfo(RequestContext, string.Empty, OnResponse);
            }
            else
            {
                this.ChangedSignal.Dispatch(new ConfigTransferEntityVo(data));
                EndExclusive(this, RequestContext);
            }
        }

        public void OnResponse(EntitiesResponseVo vo)
        {
            ConfigTransferEntity dataEntity = null;

            // Only a first entity of type "v_config_transfer" is used. Any other first entity
            // gives a Vo holding null, and a fetched entity is not stored here.
            if (vo.Entities.Count > 0 && vo.Entities[0].Type == "v_config_transfer")
            {
                dataEntity = new ConfigTransferEntity(vo.Entities[0]);
            }

            this.ChangedSignal.Dispatch(new ConfigTransferEntityVo(dataEntity));
            EndExclusive(this, RequestContext);
        }
    } // class
} // namespace
