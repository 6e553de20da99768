// Stand-in for the WMS server, which these machines do not have. It answers the WmsSDK client on
// 127.0.0.1 only: POST /<request class name> with the request as JSON, answered with
// {"isError":..,"message":..,"result":..}. Every answer is computed from the data file
// (stubs/wms-data.json: two-level categories, goods, stores, orders with their lines).
// GET / answers 200 so that scripts can probe it. Usage: WmsServer PORT DATAFILE
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

var jsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal };
var data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(args[1]), jsonSettings);
var stores = data["stores"].Cast<JObject>().ToList();
var orders = data["orders"].Cast<JObject>().Select(Flatten).ToList();

var routes = new Dictionary<string, Func<JObject, JToken>>
{
    ["ElviRoOutBoundDetailPrintRequest"] = r => PrintModel(Orders(r, "orderNo"), false),
    ["TorrofenOutBoundDetailPrintRequest"] = r => PrintModel(Orders(r, "orderNo"), false),
    ["ElviRoOutBoundDetailMergePrintRequest"] = r => PrintModel(Orders(r, "taskCodes"), false),
    ["TorrofenMergeOutBoundDetailPrintRequest"] = r => PrintModel(Orders(r, "orderNos"), true),
    ["ElviRoOutBoundDetailHuiZongPrintRequest"] = r => Summary(Orders(r, "taskCodes", Need(r, "customerCode")), false),
    ["TorrofenHuiZongPrintRequest"] = r => Summary(Orders(r, "orderNos"), true),
    ["ElviRoDetailByChainRequest"] = r => ByChain(r, "customerGoodsName"),
    ["TorrofenDetailByChainRequest"] = r => ByChain(r, "goodsName"),
    ["TorrofenDetailExportRequest"] = r => new JArray(Filter(r).SelectMany(o => o["lines"])),
    ["ShipmentOrderPageRequest"] = OrderPage,
    ["CustomerWaveRequest"] = r => new JArray(Of(Need(r, "customerCode")).Select(o => (string)o["waveName"]).Distinct()
        .OrderBy(w => w, StringComparer.Ordinal).Select(w => new JObject { ["waveName"] = w })),
    ["CustomerStoreRequest"] = r =>
    {
        string customer = Need(r, "customerCode");
        return new JArray(stores.Where(s => (string)s["customerCode"] == customer)
            .Select(s => new JObject { ["storedCode"] = s["storedCode"], ["storedName"] = s["storedName"] }));
    },
};

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{int.Parse(args[0])}/");
listener.Start();
Console.WriteLine($"WMS server stand-in on 127.0.0.1:{args[0]}, {orders.Count} orders");
while (true)
{
    var context = listener.GetContext();
    string route = context.Request.Url.AbsolutePath.Trim('/');
    var answer = new JObject { ["isError"] = false, ["message"] = "" };
    int status = 200;
    try
    {
        if (context.Request.HttpMethod == "GET" && route == "")
            answer["message"] = "WMS server stand-in";
        else if (context.Request.HttpMethod != "POST" || !routes.ContainsKey(route))
        {
            status = 404;
            throw new WmsError("no route " + route);
        }
        else
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var request = JsonConvert.DeserializeObject<JObject>(body, jsonSettings) ?? throw new WmsError("empty request");
            answer["result"] = routes[route](request);
        }
    }
    catch (Exception ex)
    {
        answer["isError"] = true;
        answer["message"] = ex.Message;
    }
    byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json; charset=utf-8";
    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    context.Response.Close();
}

// An order joined with its store, each line with its goods and category, and defaults filled in:
// deliveryNum = planNum, customerReceiveNum and sortingNum = deliveryNum, amount = taxPrice * deliveryNum.
JObject Flatten(JObject order)
{
    var store = stores.First(s => (string)s["storedCode"] == (string)order["storedCode"]);
    var o = (JObject)store.DeepClone();
    o.Merge(order);
    o["lines"] = new JArray(o["lines"].Select(line =>
    {
        var merged = (JObject)data["goods"][(string)line["customerSkuCode"]].DeepClone();
        merged.Merge(data["twoCategories"][(string)merged["twoCategoryCode"]]);
        merged.Merge(line);
        merged["deliveryNum"] ??= merged["planNum"];
        merged["customerReceiveNum"] ??= merged["deliveryNum"];
        merged["sortingNum"] ??= merged["deliveryNum"];
        merged["partnerSendFlag"] ??= 0;
        merged["amount"] = Amount(merged);
        foreach (var (field, from) in new[] { ("orderNo", "orderNo"), ("orderLabel", "orderLabel"), ("orderRemark", "remark"),
            ("storedCode", "storedCode"), ("storedName", "storedName"), ("deliveryTime", "deliveryDate") })
            merged[field] = o[from];
        return merged;
    }));
    return o;
}

decimal Amount(JToken line) => Math.Round((decimal)line["taxPrice"] * (decimal)line["deliveryNum"], 2, MidpointRounding.AwayFromZero);

string Need(JObject request, string name) =>
    string.IsNullOrWhiteSpace((string)request[name]) ? throw new WmsError(name + " is missing") : (string)request[name];

IEnumerable<JObject> Of(string customer) => orders.Where(o => (string)o["customerCode"] == customer);

// The orders named by the request's field (one number or a list), in the order given; all must exist
// (and belong to the customer when one is given).
List<JObject> Orders(JObject request, string field, string customer = null)
{
    var numbers = request[field] is JArray list ? list.Select(n => (string)n).ToList() : new List<string> { Need(request, field) };
    if (numbers.Count == 0)
        throw new WmsError(field + " is missing");
    return numbers.Select(n => orders.FirstOrDefault(o => (string)o["orderNo"] == n && (customer == null || (string)o["customerCode"] == customer))
        ?? throw new WmsError("unknown order " + n + (customer == null ? "" : " of customer " + customer))).ToList();
}

// The first order's header with the lines of all the orders, the same SKU summed (first-seen order).
// joinNumbers: the header's orderNo lists every order number, comma-separated.
JObject PrintModel(List<JObject> selected, bool joinNumbers)
{
    var first = selected[0];
    var lines = selected.SelectMany(o => o["lines"]).GroupBy(l => (string)l["customerSkuCode"]).Select(g =>
    {
        var line = (JObject)g.First().DeepClone();
        foreach (var field in new[] { "planNum", "deliveryNum", "customerReceiveNum", "sortingNum" })
            line[field] = g.Sum(l => (decimal)l[field]);
        line["amount"] = Amount(line);
        return line;
    });
    var model = new JObject { ["detailList"] = new JArray(lines) };
    foreach (var field in new[] { "orderNo", "storedCode", "storedName", "deliveryDate", "billType", "priority", "orderLabel", "companyAddress", "remark" })
        model[field] = first[field];
    if (joinNumbers)
        model["orderNo"] = string.Join(",", selected.Select(o => (string)o["orderNo"]));
    return model;
}

// A summary: the merged lines sorted by category, second category and SKU.
JObject Summary(List<JObject> selected, bool joinNumbers)
{
    var model = PrintModel(selected, joinNumbers);
    model["detailList"] = new JArray(model["detailList"].OrderBy(l => (string)l["categoryCode"], StringComparer.Ordinal)
        .ThenBy(l => (string)l["twoCategoryCode"], StringComparer.Ordinal).ThenBy(l => (string)l["customerSkuCode"], StringComparer.Ordinal));
    return model;
}

// The goods sorted for a chain's orders of one customer on one delivery date, SKUs summed. seqNo is the
// certificate number: the date and the chain's place among that customer's chains delivered that day.
JArray ByChain(JObject request, string nameField)
{
    var day = DateTime.Parse(Need(request, "startTime"), CultureInfo.InvariantCulture).Date;
    string chain = Need(request, "chainCode");
    var sameDay = Of(Need(request, "customerCode")).Where(o => Day(o) == day).ToList();
    var chains = sameDay.Select(o => (string)o["chainCode"]).Where(c => c != null).Distinct().OrderBy(c => c, StringComparer.Ordinal).ToList();
    string seqNo = day.ToString("yyyyMMdd") + (chains.IndexOf(chain) + 1).ToString("D3");
    var chainOrders = sameDay.Where(o => (string)o["chainCode"] == chain).ToList();
    if (chainOrders.Count == 0)
        return new JArray();
    return new JArray(PrintModel(chainOrders, false)["detailList"].Where(l => (decimal)l["sortingNum"] > 0)
        .Select(l => new JObject { ["seqNo"] = seqNo, [nameField] = l["customerGoodsName"], ["sortingNum"] = l["sortingNum"] }));
}

DateTime Day(JObject order) => DateTime.Parse((string)order["deliveryDate"], CultureInfo.InvariantCulture).Date;

DateTime? DateOf(JToken token) =>
    token == null || token.Type == JTokenType.Null ? null : DateTime.Parse((string)token, CultureInfo.InvariantCulture).Date;

// A customer's orders filtered by store code, store name (contains) and delivery dates (whole days).
IEnumerable<JObject> Filter(JObject request)
{
    string code = (string)request["storedCode"], name = (string)request["storedName"];
    DateTime? start = DateOf(request["startTime"]), end = DateOf(request["endTime"]);
    return Of(Need(request, "customerCode")).Where(o => (string.IsNullOrEmpty(code) || (string)o["storedCode"] == code)
        && (string.IsNullOrEmpty(name) || ((string)o["storedName"]).Contains(name))
        && (start == null || Day(o) >= start) && (end == null || Day(o) <= end));
}

// A page (from 1) of the filtered orders of the ticked waves (all waves when none), newest delivery first.
JObject OrderPage(JObject request)
{
    int pageNo = (int?)request["pageNo"] ?? 0, pageSize = (int?)request["pageSize"] ?? 0;
    if (pageNo < 1 || pageSize < 1)
        throw new WmsError("pageNo and pageSize must be 1 or more");
    var waves = (request["waveNames"] as JArray)?.Select(w => (string)w).ToList();
    var rows = Filter(request).Where(o => waves == null || waves.Count == 0 || waves.Contains((string)o["waveName"]))
        .OrderByDescending(Day).ThenBy(o => (string)o["storedCode"], StringComparer.Ordinal).ThenBy(o => (string)o["orderNo"], StringComparer.Ordinal).ToList();
    var fields = new[] { "orderNo", "storedCode", "storedName", "deliveryDate", "mergeType", "huizongType", "groupCode", "groupName", "chainCode", "chainName", "orderLabel", "waveName" };
    return new JObject
    {
        ["total"] = rows.Count,
        ["rows"] = new JArray(rows.Skip((pageNo - 1) * pageSize).Take(pageSize).Select(o => new JObject(fields.Select(f => new JProperty(f, o[f]))))),
    };
}

// An error answered to the client as {"isError":true,"message":...}.
class WmsError(string message) : Exception(message);
