// STAND-IN for the journey-planner server, which cannot be had here. Serves departures, trips and a
// line's stop sequence from data.json beside it, filtered by the request. In the data, stops and
// lines are named by id, and times are minutes from now ("PlannedMinutes"); both are filled in when
// served ("PlannedTime"). Usage: EfaServer PORT
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
listener.Start();
Console.WriteLine("EfaServer stand-in on 127.0.0.1:" + args[0]);

bool Contains(JsonNode? stop, string? text) => stop!["Name"]!.GetValue<string>().Contains(text ?? "", StringComparison.OrdinalIgnoreCase);
JsonNode Stop(JsonNode? id) => data["stops"]![id!.GetValue<string>()]!;

// Fills in the stops and lines named by id and turns minutes from now into times.
JsonNode Resolve(JsonNode node, DateTime now)
{
    if (node is JsonArray array) return new JsonArray(array.Select(item => Resolve(item!, now)).ToArray());
    if (node is not JsonObject obj) return node.DeepClone();
    var result = new JsonObject();
    foreach (var (name, value) in obj)
    {
        if (name.EndsWith("Minutes")) result[name[..^7] + "Time"] = now.AddMinutes(value!.GetValue<double>()).ToString("s");
        else if (name is "DeparturePoint" or "Origin" or "Destination" && value is JsonValue) result[name] = Stop(value).DeepClone();
        else if (name == "Line" && value is JsonValue) result[name] = new JsonObject(data["lines"]![value.GetValue<string>()]!.AsObject().Where(p => p.Key is not ("Stops" or "Vehicles")).Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone())));
        else result[name] = value == null ? null : Resolve(value, now);
    }
    return result;
}

while (true)
{
    var context = listener.GetContext();
    var query = context.Request.QueryString;
    var now = DateTime.Now;
    JsonNode? answer = context.Request.Url!.AbsolutePath switch
    {
        "/departures" => new JsonObject
        {
            ["Departures"] = Resolve(new JsonArray(data["departures"]!.AsArray()
                .Where(d => Contains(Stop(d!["DeparturePoint"]), query["name"]))
                .OrderBy(d => d!["PlannedMinutes"]!.GetValue<double>())
                .Take(int.Parse(query["count"] ?? "10")).Select(d => d!.DeepClone()).ToArray()), now)
        },
        "/trips" => new JsonObject
        {
            ["Trips"] = Resolve(new JsonArray(data["trips"]!.AsArray()
                .Where(t => Contains(Stop(t!["PartialTrips"]![0]!["Origin"]), query["origin"]) && Contains(Stop(t["PartialTrips"]!.AsArray().Last()!["Destination"]), query["destination"]))
                .Select(t => t!.DeepClone()).ToArray()), now)
        },
        "/stopsequence" when data["lines"]![query["line"] ?? ""] is JsonNode line => new JsonObject
        {
            ["Stops"] = new JsonArray(line["Stops"]!.AsArray().Select(id => Stop(id).DeepClone()).ToArray()),
            ["Vehicles"] = line["Vehicles"]!.DeepClone()
        },
        _ => null
    };
    context.Response.StatusCode = answer == null ? 404 : 200;
    context.Response.ContentType = "application/json";
    byte[] body = Encoding.UTF8.GetBytes(answer?.ToJsonString() ?? "{}");
    context.Response.OutputStream.Write(body);
    context.Response.Close();
}
