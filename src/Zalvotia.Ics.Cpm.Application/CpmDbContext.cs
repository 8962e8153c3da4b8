/*
 * Holds the one EF Core context that every app service in this assembly receives, and the
 * registration that binds it to SQLite and exposes each app service by its interface. Seed rows
 * give two projects with one order each, four pedestals and four materials, all with fixed ids so
 * that each seeded order can point to its project by id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Materials;
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Zalvotia.Ics.ProjectManagement.Projects;

namespace Zalvotia.Ics.Cpm;

public class CpmDbContext : DbContext
{
    public DbSet<ProjectInfo> Projects => Set<ProjectInfo>();
    public DbSet<PrefabricationYardPedestal> Pedestals => Set<PrefabricationYardPedestal>();
    public DbSet<CpmOrder> CpmOrders => Set<CpmOrder>();
    public DbSet<CpmOrderDetail> CpmOrderDetails => Set<CpmOrderDetail>();
    public DbSet<CpmNewComponentType> CpmNewComponentTypes => Set<CpmNewComponentType>();
    public DbSet<CpmComponent> CpmComponents => Set<CpmComponent>();
    public DbSet<CpmGodownEntryDetail> CpmGodownEntryDetails => Set<CpmGodownEntryDetail>();
    public DbSet<CpmRecord> CpmRecords => Set<CpmRecord>();
    public DbSet<CpmMaterial> CpmMaterials => Set<CpmMaterial>();

    public CpmDbContext(DbContextOptions<CpmDbContext> options) : base(options)
    {
    }

    /// <summary>
    /// The entity of that id; an unknown id throws EntityNotFoundException, which the web answers with 404.
    /// </summary>
    public async Task<T> GetAsync<T>(Guid id) where T : class =>
        await FindAsync<T>(id) ?? throw new EntityNotFoundException(typeof(T), id);

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // HasData rows must carry their key values, hence the fixed ids; orders 11 and 12
        // reference projects 1 and 2 through ProjectId.
        builder.Entity<ProjectInfo>().HasData(
            new ProjectInfo { Id = SeedId(1), Name = "滨海大桥项目" },
            new ProjectInfo { Id = SeedId(2), Name = "港区码头项目" });
        builder.Entity<CpmOrder>().HasData(
            new CpmOrder { Id = SeedId(11), Code = "WT-2026-001", ProjectId = SeedId(1) },
            new CpmOrder { Id = SeedId(12), Code = "WT-2026-002", ProjectId = SeedId(2) });
        // For n = 1 to 4 the ids are SeedId(21) through SeedId(24).
        builder.Entity<PrefabricationYardPedestal>().HasData(
            Enumerable.Range(1, 4).Select(n => new PrefabricationYardPedestal { Id = SeedId(20 + n), Name = $"{n}号台座" }));
        builder.Entity<CpmMaterial>().HasData(
            new CpmMaterial { Id = SeedId(31), Code = "M001", Name = "普通硅酸盐水泥", Model = "P.O 42.5" },
            new CpmMaterial { Id = SeedId(32), Code = "M002", Name = "热轧带肋钢筋", Model = "HRB400 Φ12" },
            new CpmMaterial { Id = SeedId(33), Code = "M003", Name = "碎石", Model = "5-25mm" },
            new CpmMaterial { Id = SeedId(34), Code = "M004", Name = "中砂", Model = "II区" });
    }

    /// <summary>
    /// Puts the number, zero-padded to 12 digits, in the last group of an otherwise zero Guid;
    /// SeedId(21) gives 00000000-0000-0000-0000-000000000021.
    /// </summary>
    private static Guid SeedId(int number) => new($"00000000-0000-0000-0000-{number:D12}");
}

public static class CpmApplicationServiceCollectionExtensions
{
    /// <summary>
    /// The DbContext on SQLite, and each app service under its interface I{name}.
    /// </summary>
    public static IServiceCollection AddCpmApplication(this IServiceCollection services, string connectionString)
    {
        // AddDbContext registers the context as scoped, the same lifetime given to the app
        // services below. All services in one request therefore share one context and its change
        // tracker.
        services.AddDbContext<CpmDbContext>(options => options.UseSqlite(connectionString));
        foreach (var type in typeof(CpmDbContext).Assembly.GetTypes().Where(type => type.IsClass && type.Name.EndsWith("AppService")))
        {
            services.AddScoped(type.GetInterface("I" + type.Name), type);
        }
        return services;
    }
}
