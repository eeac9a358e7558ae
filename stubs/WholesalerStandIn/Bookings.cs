// Stand-in for the hotel wholesaler's booking API, for local runs and tests only: availability and
// rate checks priced from data.json, and bookings kept in memory while it runs.
using System.Text.Json.Nodes;

static class Bookings
{
    public static void MapBookings(this WebApplication app, JsonNode data)
    {
        var bookings = new List<JsonObject>();
        JsonObject Find(string reference) => bookings.FirstOrDefault(booking => (string)booking["reference"] == reference);

        app.MapPost("/booking/hotels", async (HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body);
            var hotels = new JsonArray();
            foreach (var hotel in data["hotels"].AsArray().Where(hotel => body?["hotels"]?["hotel"]?.AsArray().Any(code => code.ToString() == hotel["code"].ToString()) == true))
            {
                var rooms = new JsonArray();
                foreach (var room in hotel["rooms"].AsArray())
                {
                    var rates = new JsonArray();
                    foreach (var occupancy in body["occupancies"]?.AsArray() ?? new JsonArray())
                        foreach (var board in room["rates"].AsObject())
                            if (Rate(data, string.Join("|", body["stay"]?["checkIn"], body["stay"]?["checkOut"], hotel["code"], room["code"], board.Key, occupancy?["rooms"], occupancy?["adults"], occupancy?["children"])) is { } priced)
                                rates.Add(priced.rate);
                    rooms.Add(new JsonObject { ["code"] = room["code"].DeepClone(), ["name"] = room["name"].DeepClone(), ["rates"] = rates });
                }
                // Every hotel here is answered in EUR whatever the request, while the real API
                // gives the currency of the rates it holds for the client.
                hotels.Add(new JsonObject { ["code"] = hotel["code"].DeepClone(), ["name"] = hotel["name"].DeepClone(), ["destinationCode"] = hotel["destinationCode"].DeepClone(), ["currency"] = "EUR", ["rooms"] = rooms });
            }
            return Results.Json(new JsonObject { ["auditData"] = Stand.Audit(), ["hotels"] = new JsonObject { ["total"] = hotels.Count, ["hotels"] = hotels } });
        });

        app.MapPost("/booking/checkrates", async (HttpRequest request) =>
        {
            var priced = Priced(data, await JsonNode.ParseAsync(request.Body));
            return priced == null ? Refuse(400, "Unknown or malformed rateKey") : Results.Json(new JsonObject { ["auditData"] = Stand.Audit(), ["hotel"] = Hotel(priced) });
        });

        app.MapPost("/booking/bookings", async (HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body);
            var priced = Priced(data, body);
            if (priced == null || body["holder"] is not JsonObject holder)
            {
                return Refuse(400, "A holder and known rateKeys are needed");
            }
            var hotel = Hotel(priced);
            for (int i = 0; i < priced.Count; i++)
                hotel["rooms"][i]["paxes"] = body["rooms"][i]["paxes"]?.DeepClone();
            lock (bookings)
            {
                var booking = new JsonObject
                {
                    ["reference"] = $"1-{bookings.Count + 1}", ["clientReference"] = body["clientReference"]?.DeepClone(), ["creationDate"] = DateTime.UtcNow.ToString("yyyy-MM-dd"),
                    ["status"] = "CONFIRMED", ["holder"] = holder.DeepClone(), ["remark"] = body["remark"]?.DeepClone(), ["totalNet"] = hotel["totalNet"].DeepClone(), ["currency"] = "EUR", ["hotel"] = hotel
                };
                bookings.Add(booking);
                return Answer(booking);
            }
        });

        // filterType CREATION (the default) or CHECKIN says which date start and end bound; status ALL keeps every status.
        IEnumerable<JsonObject> Wanted(HttpRequest request)
        {
            string start = request.Query["start"], end = request.Query["end"], status = request.Query["status"];
            Func<JsonObject, string> date = booking => request.Query["filterType"] == "CHECKIN" ? (string)booking["hotel"]["checkIn"] : (string)booking["creationDate"];
            return bookings.Where(booking =>
                (string.IsNullOrEmpty(start) || string.CompareOrdinal(date(booking), start) >= 0) && (string.IsNullOrEmpty(end) || string.CompareOrdinal(date(booking), end) <= 0)
                && (string.IsNullOrEmpty(status) || status == "ALL" || (string)booking["status"] == status) && Stand.In(request, "clientReference", booking["clientReference"])
                && Stand.In(request, "hotel", booking["hotel"]["code"]) && Stand.In(request, "references", booking["reference"]));
        }

        app.MapGet("/booking/bookings", (HttpRequest request) =>
        {
            lock (bookings)
                return Stand.Page(request, "bookings", Wanted(request).Select(booking => booking.DeepClone()).ToList());
        });

        // The hotel's own confirmation number, made from the hotel code and the reference, of each booking the same filters keep.
        app.MapGet("/booking/bookings/reconfirmations", (HttpRequest request) =>
        {
            lock (bookings)
                return Stand.Page(request, "bookings", Wanted(request).Select(booking => (JsonNode)new JsonObject
                {
                    ["reference"] = booking["reference"].DeepClone(), ["clientReference"] = booking["clientReference"]?.DeepClone(), ["hotelConfirmationNumber"] = $"H{booking["hotel"]["code"]}-{booking["reference"]}"
                }).ToList());
        });

        app.MapGet("/booking/bookings/{reference}", (string reference) =>
        {
            lock (bookings)
                return Find(reference) is { } found ? Answer(found) : Refuse(404, "No booking " + reference);
        });

        // Changes the holder, the remark and the paxes of each room (found by its rateKey) of the confirmed booking with the body's clientReference.
        app.MapPut("/booking/bookings", async (HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body);
            lock (bookings)
            {
                var booking = bookings.LastOrDefault(booking => (string)booking["status"] == "CONFIRMED" && (string)booking["clientReference"] == (string)body?["clientReference"]);
                if (booking == null)
                {
                    return Refuse(404, "No confirmed booking with that clientReference");
                }
                if (body["holder"] is JsonObject holder) booking["holder"] = holder.DeepClone();
                if (body["remark"] is JsonNode remark) booking["remark"] = remark.DeepClone();
                foreach (var room in body["rooms"]?.AsArray() ?? new JsonArray())
                    foreach (var booked in booking["hotel"]["rooms"].AsArray().Where(booked => (string)booked["rates"][0]["rateKey"] == (string)room?["rateKey"] && room?["paxes"] is JsonArray))
                        booked["paxes"] = room["paxes"].DeepClone();
                return Answer(booking);
            }
        });

        // CANCELLATION cancels the booking; SIMULATION answers what the cancellation would give and keeps it.
        app.MapDelete("/booking/bookings/{reference}", (string reference, HttpRequest request) =>
        {
            string flag = request.Query["cancellationFlag"];
            lock (bookings)
            {
                var booking = Find(reference);
                if (booking == null || (flag != "CANCELLATION" && flag != "SIMULATION"))
                {
                    return Refuse(booking == null ? 404 : 400, "A known reference and cancellationFlag CANCELLATION or SIMULATION are needed");
                }
                var cancelled = flag == "CANCELLATION" ? booking : (JsonObject)booking.DeepClone();
                cancelled["status"] = "CANCELLED";
                return Answer(cancelled);
            }
        });
    }

    static IResult Answer(JsonObject booking) => Results.Json(new JsonObject { ["auditData"] = Stand.Audit(), ["booking"] = booking.DeepClone() });

    static IResult Refuse(int status, string message) => Results.Json(new { error = message }, statusCode: status);

    // A rateKey is checkIn|checkOut|hotel|room|board|rooms|adults|children; its net is nights x rooms x
    // the room's nightly price for the board. Null when the key is malformed or names nothing in data.json.
    static (JsonNode hotel, JsonNode room, JsonObject rate)? Rate(JsonNode data, string rateKey)
    {
        var part = (rateKey ?? "").Split('|');
        if (part.Length != 8 || !DateOnly.TryParseExact(part[0], "yyyy-MM-dd", out var checkIn) || !DateOnly.TryParseExact(part[1], "yyyy-MM-dd", out var checkOut) || checkOut <= checkIn
            || !int.TryParse(part[5], out int rooms) || rooms < 1 || !int.TryParse(part[6], out int adults) || adults < 1 || !int.TryParse(part[7], out int children) || children < 0)
        {
            return null;
        }
        var hotel = data["hotels"].AsArray().FirstOrDefault(hotel => hotel["code"].ToString() == part[2]);
        var room = hotel?["rooms"].AsArray().FirstOrDefault(room => (string)room["code"] == part[3]);
        if (room?["rates"][part[4]] is not JsonValue nightly)
        {
            return null;
        }
        int nights = checkOut.DayNumber - checkIn.DayNumber;
        return (hotel, room, new JsonObject
        {
            ["rateKey"] = rateKey, ["rateType"] = "BOOKABLE", ["net"] = nights * rooms * (decimal)nightly, ["boardCode"] = part[4], ["rooms"] = rooms, ["adults"] = adults, ["children"] = children
        });
    }

    // The rates of the body's rooms[].rateKey, or null when there are none or one is refused.
    static List<(JsonNode hotel, JsonNode room, JsonObject rate)> Priced(JsonNode data, JsonNode body)
    {
        var priced = (body?["rooms"]?.AsArray() ?? new JsonArray()).Select(room => Rate(data, (string)room?["rateKey"])).ToList();
        return priced.Count == 0 || priced.Any(rate => rate == null) ? null : priced.Select(rate => rate.Value).ToList();
    }

    static JsonObject Hotel(List<(JsonNode hotel, JsonNode room, JsonObject rate)> priced)
    {
        var part = ((string)priced[0].rate["rateKey"]).Split('|');
        return new JsonObject
        {
            ["checkIn"] = part[0], ["checkOut"] = part[1], ["code"] = priced[0].hotel["code"].DeepClone(), ["name"] = priced[0].hotel["name"].DeepClone(),
            ["destinationCode"] = priced[0].hotel["destinationCode"].DeepClone(), ["totalNet"] = priced.Sum(p => (decimal)p.rate["net"]),
            ["rooms"] = new JsonArray(priced.Select(p => (JsonNode)new JsonObject { ["code"] = p.room["code"].DeepClone(), ["name"] = p.room["name"].DeepClone(), ["rates"] = new JsonArray(p.rate.DeepClone()) }).ToArray())
        };
    }
}
