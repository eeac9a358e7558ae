/*
 * Builds and runs the API host: binds the AppSettings section, lets browsers call from the Urlcors
 * origins, and accepts bearer JWTs signed with a symmetric key made from Secret and issued by
 * Issuer, without checking audience. It registers the database context, scoped repositories and
 * services, and three typed HTTP clients for the wholesaler, then maps the controllers behind
 * CORS, authentication and authorization, in that order.
 */
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Helpers;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Repositories;
using WebApplicationBedsRateApi.Services;

var builder = WebApplication.CreateBuilder(args);

var appSettingsSection = builder.Configuration.GetSection("AppSettings");
builder.Services.Configure<AppSettings>(appSettingsSection);
// A bound copy for startup use; Get gives null when the section is absent, and the CORS and JWT
// setup below read straight from it.
var appSettings = appSettingsSection.Get<AppSettings>();

builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy.WithOrigins(appSettings.Urlcors).AllowAnyHeader().AllowAnyMethod()));
// Secret becomes key bytes through ASCII, so a non-ASCII character turns into '?'; issuer and
// lifetime are still checked by the TokenValidationParameters defaults.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuerSigningKey = true,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(appSettings.Secret)),
        ValidIssuer = appSettings.Issuer,
        ValidateAudience = false
    });

builder.Services.AddDbContext<DefaultContext>();
builder.Services.AddScoped<IMyAgenciaRepository, MyAgenciaRepository>();
builder.Services.AddScoped<IMyUsuarioRepository, MyUsuarioRepository>();
builder.Services.AddScoped<IMyTestRepository, MyTestRepository>();
builder.Services.AddScoped<IMyAgenciaService, MyAgenciaService>();
builder.Services.AddScoped<IMyUsuarioService, MyUsuarioService>();
builder.Services.AddScoped<IMyTestServices, MyTestServices>();

// The wholesaler's answers are read as plain JSON, so the handler un-gzips what it sends.
Func<HttpMessageHandler> gzipHandler = () => new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip };
builder.Services.AddHttpClient<IHotelBedsTestService, HotelBedsTestService>().ConfigurePrimaryHttpMessageHandler(gzipHandler);
builder.Services.AddHttpClient<IHotelBedsContentService, HotelBedsContentService>().ConfigurePrimaryHttpMessageHandler(gzipHandler);
builder.Services.AddHttpClient<IHotelBedsBookingOperationService, HotelBedsBookingOperationService>().ConfigurePrimaryHttpMessageHandler(gzipHandler);

// Controllers read and write JSON with Newtonsoft, whose default here camel-cases names, so
// Agencia goes out as agencia, as the tests read it.
builder.Services.AddControllers().AddNewtonsoftJson();

var app = builder.Build();

app.UseCors();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();
