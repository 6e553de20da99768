using System;
using System.Collections.Generic;
using WmsSDK.Response;

namespace WmsSDK.Request
{
    /// <summary>One order's print model and lines; the user who prints is sent along.</summary>
    public abstract class OrderPrintRequest : WmsRequest<OutBoundPrintDetailResponse>
    {
        public string orderNo { get; set; }
        public string printMan { get; set; }
        public string updateUser { get; set; }
    }

    /// <summary>The goods of a customer's orders of one chain on one delivery date (startTime).</summary>
    public abstract class ByChainRequest<TResponse> : WmsRequest<TResponse> where TResponse : WmsResponse, new()
    {
        public string startTime { get; set; }
        public string chainCode { get; set; }
        public string customerCode { get; set; }
    }

    public class ElviRoOutBoundDetailPrintRequest : OrderPrintRequest { }

    public class TorrofenOutBoundDetailPrintRequest : OrderPrintRequest { }

    public class ElviRoDetailByChainRequest : ByChainRequest<ElviRoSaleOrderDetailResponse> { }

    public class TorrofenDetailByChainRequest : ByChainRequest<TorrofenSaleOrderDetailResponse> { }

    /// <summary>The lines of several ElviRo orders merged (same SKU summed).</summary>
    public class ElviRoOutBoundDetailMergePrintRequest : WmsRequest<OutBoundPrintDetailResponse>
    {
        public List<string> taskCodes { get; set; }
    }

    /// <summary>The summary of several ElviRo orders of one customer.</summary>
    public class ElviRoOutBoundDetailHuiZongPrintRequest : WmsRequest<OutBoundPrintDetailResponse>
    {
        public List<string> taskCodes { get; set; }
        public string customerCode { get; set; }
    }

    public class TorrofenMergeOutBoundDetailPrintRequest : WmsRequest<OutBoundPrintDetailResponse>
    {
        public List<string> orderNos { get; set; }
        public string printMan { get; set; }
        public string updateUser { get; set; }
    }

    public class TorrofenHuiZongPrintRequest : WmsRequest<OutBoundPrintDetailResponse>
    {
        public List<string> orderNos { get; set; }
    }

    /// <summary>A customer's order lines delivered in a date range, filtered by store code and store name.</summary>
    public class TorrofenDetailExportRequest : WmsRequest<OutBoundDetailListResponse>
    {
        public string customerCode { get; set; }
        public string storedCode { get; set; }
        public string storedName { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
    }

    /// <summary>A page (pageNo from 1) of a customer's orders, filtered by waves, store and delivery dates.</summary>
    public class ShipmentOrderPageRequest : WmsRequest<ShipmentOrderPageResponse>
    {
        public string customerCode { get; set; }
        public List<string> waveNames { get; set; }
        public string storedCode { get; set; }
        public string storedName { get; set; }
        public DateTime? startTime { get; set; }
        public DateTime? endTime { get; set; }
        public int pageNo { get; set; }
        public int pageSize { get; set; }
    }

    public class CustomerWaveRequest : WmsRequest<CustomerWaveResponse>
    {
        public string customerCode { get; set; }
    }

    public class CustomerStoreRequest : WmsRequest<CustomerStoreResponse>
    {
        public string customerCode { get; set; }
    }
}
