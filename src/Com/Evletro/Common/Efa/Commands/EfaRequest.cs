using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Com.Evletro.Common.Util;

namespace Com.Evletro.Common.Efa.Commands
{
    /// <summary>
    /// A GET to the journey-planner server named by AppConfig.Efa_ServerUrl; the JSON answer is read
    /// into TResponse. Objects that several places share (a ticket of two legs) arrive once, as
    /// $id / $ref.
    /// </summary>
    public abstract class EfaRequest<TResponse>
    {
        private static readonly HttpClient Client = new HttpClient();
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { ReferenceHandler = ReferenceHandler.Preserve };

        /// <summary>Path and query below the server URL.</summary>
        protected abstract string PathAndQuery { get; }

        public virtual async Task<TResponse> Execute()
        {
            string json = await Client.GetStringAsync(AppConfig.Instance.Efa_ServerUrl.TrimEnd('/') + "/" + PathAndQuery);
            return JsonSerializer.Deserialize<TResponse>(json, JsonOptions);
        }

        protected static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }
    }

    public class DepartureMonitorRequest : EfaRequest<Responses.DepartureMonitorResponse>
    {
        private readonly string _stopName;
        private readonly int _count;

        public DepartureMonitorRequest(string stopName, int count)
        {
            _stopName = stopName;
            _count = count;
        }

        protected override string PathAndQuery => "departures?name=" + Escape(_stopName) + "&count=" + _count;
    }

    public class StopSequenceRequest : EfaRequest<Responses.StopSequenceResponse>
    {
        private readonly string _lineId;

        public StopSequenceRequest(string lineId)
        {
            _lineId = lineId;
        }

        protected override string PathAndQuery => "stopsequence?line=" + Escape(_lineId);
    }
}
