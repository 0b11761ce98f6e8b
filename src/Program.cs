/*
 * Hosts the controllers behind a default CORS policy open to any origin and header, after Checker
 * registers its services.
 */
using OBRALIO.Cases.Checker;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader()));
Checker.ConfigureServices(builder.Services);
var app = builder.Build();
app.UseCors();
app.MapControllers();
app.Run();
