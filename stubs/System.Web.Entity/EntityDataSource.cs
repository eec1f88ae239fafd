// Stand-in for System.Web.Entity's EntityDataSource (absent on Mono, and built for ObjectContext): a data source
// control over an EF6 DbContext that builds LINQ queries (no Entity SQL) from its declarative members.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Web.Compilation;

namespace System.Web.UI.WebControls
{
    public class QueryCreatedEventArgs : EventArgs
    {
        public QueryCreatedEventArgs(IQueryable query) { Query = query; }
        public IQueryable Query { get; set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class EntityDataSource : DataSourceControl
    {
        EntityDataSourceView view;
        ParameterCollection whereParameters;

        string Str([CallerMemberName] string key = null) => (string)ViewState[key] ?? "";
        bool Flag([CallerMemberName] string key = null) => ViewState[key] is bool b && b;
        void Set(object value, [CallerMemberName] string key = null) { ViewState[key] = value; View.RaiseChanged(); }

        public string ContextTypeName { get => Str(); set => Set(value); }
        /// <summary>
        /// ConnectionString, EntityTypeFilter, Select and EnableFlattening are only kept in view
        /// state in this stub and nothing here reads them, whereas the real control connects with
        /// the connection string, narrows rows to the filter type, projects them by the Entity SQL
        /// Select list and flattens complex properties.
        /// </summary>
        public string ConnectionString { get => Str(); set => Set(value); }
        /// <summary>
        /// When ContextTypeName is empty, this stub uses DefaultContainerName only as the class
        /// name of a DbContext to search the loaded assemblies for, while the real control uses it
        /// to name the entity container of a model.
        /// </summary>
        public string DefaultContainerName { get => Str(); set => Set(value); }
        public string EntitySetName { get => Str(); set => Set(value); }
        public string EntityTypeFilter { get => Str(); set => Set(value); }
        public string Select { get => Str(); set => Set(value); }
        public string Where { get => Str(); set => Set(value); }
        public string OrderBy { get => Str(); set => Set(value); }
        public string Include { get => Str(); set => Set(value); }
        public bool EnableFlattening { get => Flag(); set => Set(value); }
        public bool AutoGenerateWhereClause { get => Flag(); set => Set(value); }
        public bool EnableUpdate { get => Flag(); set => Set(value); }
        public bool EnableDelete { get => Flag(); set => Set(value); }
        public bool EnableInsert { get => Flag(); set => Set(value); }

        [PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false), DefaultValue(null)]
        public ParameterCollection WhereParameters
        {
            get
            {
                if (whereParameters != null) return whereParameters;
                whereParameters = new ParameterCollection();
                whereParameters.ParametersChanged += (s, e) => View.RaiseChanged();
                if (IsTrackingViewState) ((IStateManager)whereParameters).TrackViewState();
                return whereParameters;
            }
        }

        public event EventHandler<QueryCreatedEventArgs> QueryCreated;

        EntityDataSourceView View => view ?? (view = new EntityDataSourceView(this));
        protected override DataSourceView GetView(string viewName) => View;
        protected override ICollection GetViewNames() => new[] { "DefaultView" };

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.LoadComplete += (s, a) => WhereParameters.UpdateValues(Context, this);
        }

        protected override void TrackViewState() { base.TrackViewState(); ((IStateManager)WhereParameters).TrackViewState(); }
        protected override object SaveViewState()
        {
            object mine = base.SaveViewState(), wp = ((IStateManager)WhereParameters).SaveViewState();
            return mine == null && wp == null ? null : new Pair(mine, wp);
        }
        protected override void LoadViewState(object state)
        {
            var p = state as Pair;
            base.LoadViewState(p?.First);
            if (p?.Second != null) ((IStateManager)WhereParameters).LoadViewState(p.Second);
        }

        // Include, Where (or the auto-generated where), OrderBy, then QueryCreated, as the real control does.
        internal IQueryable BuildQuery(IQueryable q)
        {
            foreach (var path in Include.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0)) q = q.Include(path);
            var values = WhereParameters.GetValues(HttpContext.Current, this);
            var it = Expression.Parameter(q.ElementType, "it");
            var terms = new List<Expression>();
            if (AutoGenerateWhereClause)
            {
                if (Where.Length > 0) throw new InvalidOperationException("Where must be empty when AutoGenerateWhereClause is true.");
                foreach (DictionaryEntry v in values)
                    if (v.Value != null && !(v.Value is string s && s.Length == 0))
                        terms.Add(Compare(it, (string)v.Key, "=", v.Value));
            }
            else
                foreach (var term in Regex.Split(Where, @"\s+AND\s+", RegexOptions.IgnoreCase).Where(t => t.Trim().Length > 0))
                {
                    // Each Where term must be one member path, one comparison and one @parameter,
                    // optionally in parentheses, and any other text throws NotSupportedException,
                    // whereas the real control accepts any Entity SQL predicate, including OR,
                    // functions and literals.
                    var m = Regex.Match(term, @"^\s*\(?\s*([\w\.\[\]]+)\s*(==|=|<>|!=|<=|>=|<|>)\s*@(\w+)\s*\)?\s*$");
                    if (!m.Success) throw new NotSupportedException("Unsupported Where term: " + term);
                    var value = values[m.Groups[3].Value];
                    terms.Add(value == null ? Expression.Constant(false) : Compare(it, m.Groups[1].Value, m.Groups[2].Value, value));
                }
            if (terms.Count > 0)
                q = q.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { q.ElementType }, q.Expression,
                    Expression.Quote(Expression.Lambda(terms.Aggregate(Expression.AndAlso), it))));
            q = Sort(q, OrderBy);
            var args = new QueryCreatedEventArgs(q);
            QueryCreated?.Invoke(this, args);
            return args.Query;
        }

        static Expression Compare(Expression it, string path, string op, object value)
        {
            var member = Member(it, path);
            if (ConvertTo(value, member.Type) == null && member.Type.IsValueType && Nullable.GetUnderlyingType(member.Type) == null)
                return Expression.Constant(false);
            var right = Value(value, member.Type);
            switch (op)
            {
                case "<>": case "!=": return Expression.NotEqual(member, right);
                case "<": return Expression.LessThan(member, right);
                case ">": return Expression.GreaterThan(member, right);
                case "<=": return Expression.LessThanOrEqual(member, right);
                case ">=": return Expression.GreaterThanOrEqual(member, right);
                default: return Expression.Equal(member, right);
            }
        }

        // A closure-like holder, so that EF sends the value as a query parameter.
        internal static Expression Value(object value, Type type) => Expression.Property(Expression.Constant(
            Activator.CreateInstance(typeof(Tuple<>).MakeGenericType(type), ConvertTo(value, type))), "Item1");

        internal static Expression Member(Expression it, string path) =>
            Regex.Replace(path.Trim(), @"^it\.", "").Replace("[", "").Replace("]", "").Split('.')
                .Aggregate(it, (e, name) => Expression.Property(e, name));

        internal static IQueryable Sort(IQueryable q, string spec)
        {
            bool first = true;
            foreach (var part in spec.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                // OrderBy and grid sort expressions here may only be member paths, each with an
                // optional ASC or DESC, whereas the real control takes Entity SQL ordering
                // expressions.
                var m = Regex.Match(part, @"^(.*?)(?:\s+(ASC|DESC))?$", RegexOptions.IgnoreCase);
                var it = Expression.Parameter(q.ElementType, "it");
                var key = Member(it, m.Groups[1].Value);
                string method = (first ? "OrderBy" : "ThenBy") + (m.Groups[2].Value.ToUpperInvariant() == "DESC" ? "Descending" : "");
                q = q.Provider.CreateQuery(Expression.Call(typeof(Queryable), method, new[] { q.ElementType, key.Type },
                    q.Expression, Expression.Quote(Expression.Lambda(key, it))));
                first = false;
            }
            return q;
        }

        internal static object ConvertTo(object value, Type type)
        {
            var u = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || (value is string e && e.Length == 0 && u != typeof(string))) return null;
            if (u.IsInstanceOfType(value)) return value;
            return value is string s ? TypeDescriptor.GetConverter(u).ConvertFromString(null, CultureInfo.CurrentCulture, s)
                : Convert.ChangeType(value, u, CultureInfo.CurrentCulture);
        }

        internal Type FindContextType()
        {
            string name = ContextTypeName;
            Type t = null;
            if (name.Length > 0) try { t = BuildManager.GetType(name, false); } catch (Exception) { }
            return t ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    if (name.Length > 0) return new[] { a.GetType(name, false) };
                    try { return a.GetTypes().Where(x => x.Name == DefaultContainerName && typeof(DbContext).IsAssignableFrom(x)); }
                    catch (Exception) { return new Type[0]; }
                }).FirstOrDefault(x => x != null)
                ?? throw new InvalidOperationException("EntityDataSource '" + ID + "': context type '" + name + DefaultContainerName + "' not found.");
        }
    }

    sealed class EntityDataSourceView : DataSourceView
    {
        readonly EntityDataSource owner;
        DbContext db;

        public EntityDataSourceView(EntityDataSource owner) : base(owner, "DefaultView") { this.owner = owner; }

        public override bool CanSort => true;
        public override bool CanPage => true;
        public override bool CanRetrieveTotalRowCount => true;
        public override bool CanUpdate => owner.EnableUpdate;
        public override bool CanDelete => owner.EnableDelete;
        public override bool CanInsert => owner.EnableInsert;
        internal void RaiseChanged() => OnDataSourceViewChanged(EventArgs.Empty);

        DbContext Db => db ?? (db = (DbContext)Activator.CreateInstance(owner.FindContextType()));
        IQueryable EntitySet() => (IQueryable)(Db.GetType().GetProperty(owner.EntitySetName,
            Reflection.BindingFlags.Public | Reflection.BindingFlags.Instance | Reflection.BindingFlags.IgnoreCase)
            ?? throw new InvalidOperationException("No entity set '" + owner.EntitySetName + "' on " + Db.GetType().Name)).GetValue(Db);

        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments) => Select(EntitySet(), arguments);

        internal IEnumerable Select(IQueryable source, DataSourceSelectArguments args)
        {
            args.RaiseUnsupportedCapabilitiesError(this);
            var q = owner.BuildQuery(source);
            if (!string.IsNullOrEmpty(args.SortExpression)) q = EntityDataSource.Sort(q, args.SortExpression);
            if (args.RetrieveTotalRowCount)
                args.TotalRowCount = (int)q.Provider.Execute(Expression.Call(typeof(Queryable), "Count", new[] { q.ElementType }, q.Expression));
            if (args.MaximumRows > 0)
            {
                if (!(q.Expression is MethodCallExpression mc && (mc.Method.Name.StartsWith("OrderBy") || mc.Method.Name.StartsWith("ThenBy"))))
                    q = EntityDataSource.Sort(q, string.Join(",", KeyNames(q.ElementType)));
                q = q.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Skip", new[] { q.ElementType }, q.Expression, Expression.Constant(args.StartRowIndex)));
                q = q.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Take", new[] { q.ElementType }, q.Expression, Expression.Constant(args.MaximumRows)));
            }
            return ((IEnumerable)q).Cast<object>().ToList();
        }

        string[] KeyNames(Type t)
        {
            var mw = ((IObjectContextAdapter)Db).ObjectContext.MetadataWorkspace;
            mw.LoadFromAssembly(t.Assembly);
            return mw.TryGetItem<EntityType>(t.FullName, DataSpace.OSpace, out var et) ? et.KeyMembers.Select(k => k.Name).ToArray()
                : new[] { t.GetProperties().First(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string)).Name };
        }

        object Find(IQueryable set, IDictionary keys)
        {
            var it = Expression.Parameter(set.ElementType, "it");
            Expression body = Expression.Constant(true);
            foreach (DictionaryEntry k in keys)
            {
                var member = EntityDataSource.Member(it, (string)k.Key);
                body = Expression.AndAlso(body, Expression.Equal(member, EntityDataSource.Value(k.Value, member.Type)));
            }
            var q = set.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { set.ElementType }, set.Expression,
                Expression.Quote(Expression.Lambda(body, it))));
            return ((IEnumerable)q).Cast<object>().FirstOrDefault() ?? throw new InvalidOperationException("The entity to change was not found.");
        }

        // Keys from DataKeyNames; without them, the model's keys read from the old (or new) values.
        IDictionary Keys(Type t, IDictionary keys, IDictionary values)
        {
            if (keys != null && keys.Count > 0) return keys;
            var d = new OrderedDictionary();
            foreach (var k in KeyNames(t)) d[k] = values?[k];
            return d;
        }

        static void SetValues(object entity, IDictionary values, IDictionary keys)
        {
            if (values == null) return;
            foreach (DictionaryEntry v in values)
            {
                var pi = entity.GetType().GetProperty((string)v.Key);
                var u = pi == null ? null : Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                if (pi == null || !pi.CanWrite || keys.Contains(v.Key) || !(u.IsValueType || u == typeof(string) || u == typeof(byte[]))) continue;
                var value = EntityDataSource.ConvertTo(v.Value, pi.PropertyType);
                if (value != null || !pi.PropertyType.IsValueType || u != pi.PropertyType) pi.SetValue(entity, value);
            }
        }

        int Save() { int n = Db.SaveChanges(); RaiseChanged(); return n; }

        protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
        {
            if (!CanUpdate) throw new NotSupportedException("Update is not enabled on EntityDataSource '" + owner.ID + "'.");
            var set = EntitySet();
            keys = Keys(set.ElementType, keys, oldValues ?? values);
            SetValues(Find(set, keys), values, keys);
            return Save();
        }

        protected override int ExecuteDelete(IDictionary keys, IDictionary oldValues)
        {
            if (!CanDelete) throw new NotSupportedException("Delete is not enabled on EntityDataSource '" + owner.ID + "'.");
            var set = EntitySet();
            Db.Set(set.ElementType).Remove(Find(set, Keys(set.ElementType, keys, oldValues)));
            return Save();
        }

        protected override int ExecuteInsert(IDictionary values)
        {
            if (!CanInsert) throw new NotSupportedException("Insert is not enabled on EntityDataSource '" + owner.ID + "'.");
            var dbSet = Db.Set(EntitySet().ElementType);
            var entity = dbSet.Create();
            SetValues(entity, values, new Hashtable());
            dbSet.Add(entity);
            return Save();
        }
    }
}
