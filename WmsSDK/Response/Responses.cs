/*
 * Each class fixes the type of result that WmsClient.Execute deserializes for the requests naming
 * it; several requests share OutBoundPrintDetailResponse, so their answers all carry one
 * OutBoundPrintModel.
 */
using System.Collections.Generic;
using WmsSDK.Model;

namespace WmsSDK.Response
{
    public class OutBoundPrintDetailResponse : WmsResponse<OutBoundPrintModel> { }

    public class OutBoundDetailListResponse : WmsResponse<List<ShipMentDetailVo>> { }

    public class ElviRoSaleOrderDetailResponse : WmsResponse<List<ElviroSaleOrderDetail>> { }

    public class TorrofenSaleOrderDetailResponse : WmsResponse<List<TorrofenSaleOrderDetail>> { }

    public class ShipmentOrderPageResponse : WmsResponse<ShipmentOrderPage> { }

    public class CustomerWaveResponse : WmsResponse<List<WaveCustomerStoreModel>> { }

    public class CustomerStoreResponse : WmsResponse<List<StoreModel>> { }
}
