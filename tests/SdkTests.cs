/*
 * Checks the WMS SDK client against a running server. One test runs the outbound-detail print
 * request for a known order and asserts the typed fields and detail lines that come back. The
 * other shows that an unknown order number and a server with nothing listening both come back as a
 * response with IsError set, not as an exception.
 */
using System.Linq;
using WmsSDK;
using WmsSDK.Request;
using WmsSDK.Response;
using Xunit;

namespace WmsApp.Tests
{
    // Runs against the WMS server stand-in that test.sh starts on 127.0.0.1:18765 with stubs/wms-data.json.
    public class SdkTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// client.
        /// </summary>
        private readonly WmsClient client = new WmsClient("http://127.0.0.1:18765/");

        [Fact]
        public void PrintModelOfAnOrderComesBackTyped()
        {
            var response = client.Execute(new ElviRoOutBoundDetailPrintRequest { orderNo = "E1001", printMan = "tester", updateUser = "tester" });

            // The response's message is the assertion's user message, so a failure shows the
            // server's error text.
            Assert.False(response.IsError, response.message);
            var model = response.result;
            Assert.Equal("CL_NO20240531195325977191_K000465", model.storedCode);
            Assert.Equal("2024-09-02 00:00:00", model.deliveryDate);
            Assert.Equal(1, model.billType);
            Assert.Equal(7, model.detailList.Count);
            var cabbage = model.detailList.Single(d => d.customerSkuCode == "V001");
            // The tuple compares five fields of the V001 line in one assert: 20 × 2.35 = 47.00,
            // the line's amount.
            Assert.Equal(("10", "101", 20m, 2.35m, 47.00m), (cabbage.categoryCode, cabbage.twoCategoryCode, cabbage.deliveryNum, cabbage.taxPrice, cabbage.amount));
            // V008 is returned with a delivered quantity of 0, so lines with nothing shipped still
            // come back in detailList.
            Assert.Equal(0m, model.detailList.Single(d => d.customerSkuCode == "V008").deliveryNum);
        }

        [Fact]
        public void UnknownOrderAndUnreachableServerGiveIsError()
        {
            var request = new ElviRoOutBoundDetailPrintRequest { orderNo = "NO-SUCH-ORDER" };

            // The explicit type argument exercises the generic Execute overload, and the error
            // message must name the missing order.
            OutBoundPrintDetailResponse unknown = client.Execute<OutBoundPrintDetailResponse>(request);
            Assert.True(unknown.IsError);
            Assert.Contains("NO-SUCH-ORDER", unknown.message);

            // Port 1 on loopback refuses the connection, yet Execute still returns a response,
            // with IsError set and a null result.
            var unreachable = new WmsClient("http://127.0.0.1:1/").Execute(request);
            Assert.True(unreachable.IsError);
            Assert.Null(unreachable.result);
        }
    }
}
