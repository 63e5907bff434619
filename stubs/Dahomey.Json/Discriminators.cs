// Stand-in for Dahomey.Json's type discriminators (package not served here), written from TelleBex's
// callers. It hands on to System.Text.Json's own polymorphism: a registered type is written with its
// JsonDiscriminator value under the convention's member name, wherever a base type of it is declared,
// and read back as that type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Dahomey.Json.Attributes;
using Dahomey.Json.Serialization.Conventions;

namespace Dahomey.Json.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class JsonDiscriminatorAttribute : Attribute
    {
        public JsonDiscriminatorAttribute(object discriminator)
        {
            Discriminator = discriminator;
        }

        public object Discriminator { get; }
    }
}

namespace Dahomey.Json.Serialization.Conventions
{
    public interface IDiscriminatorConvention
    {
        string MemberName { get; }
    }

    /// <summary>
    /// Discriminators of type T (an enum is written as its number) under the given member name.
    /// </summary>
    public class DefaultDiscriminatorConvention<T> : IDiscriminatorConvention
    {
        public DefaultDiscriminatorConvention(JsonSerializerOptions options, string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }

    public class DiscriminatorConventionRegistry
    {
        private readonly List<IDiscriminatorConvention> _conventions = new();
        private readonly List<Type> _types = new();

        public void ClearConventions() => _conventions.Clear();

        public void RegisterConvention(IDiscriminatorConvention convention) => _conventions.Add(convention);

        public void RegisterType<T>() => _types.Add(typeof(T));

        internal void Modify(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object || typeInfo.Type == typeof(object))
            {
                return;
            }
            List<Type> derivedTypes = _types.Where(x => x != typeInfo.Type && typeInfo.Type.IsAssignableFrom(x)).ToList();
            if (derivedTypes.Count == 0)
            {
                return;
            }
            typeInfo.PolymorphismOptions = new JsonPolymorphismOptions
            {
                TypeDiscriminatorPropertyName = _conventions.FirstOrDefault()?.MemberName ?? "$type",
            };
            foreach (Type type in derivedTypes)
            {
                object discriminator = type.GetCustomAttribute<JsonDiscriminatorAttribute>()?.Discriminator ?? type.Name;
                typeInfo.PolymorphismOptions.DerivedTypes.Add(discriminator is string name
                    ? new JsonDerivedType(type, name)
                    : new JsonDerivedType(type, Convert.ToInt32(discriminator)));
            }
        }
    }
}

namespace Dahomey.Json
{
    public static class JsonSerializerOptionsExtensions
    {
        private static readonly ConditionalWeakTable<JsonSerializerOptions, DiscriminatorConventionRegistry> Registries = new();

        public static JsonSerializerOptions SetupExtensions(this JsonSerializerOptions options)
        {
            DiscriminatorConventionRegistry registry = Registries.GetValue(options, _ => new DiscriminatorConventionRegistry());
            // This replaces any TypeInfoResolver set before; Dahomey.Json adds its converters to
            // the options instead.
            options.TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { registry.Modify } };
            return options;
        }

        public static DiscriminatorConventionRegistry GetDiscriminatorConventionRegistry(this JsonSerializerOptions options)
        {
            return Registries.GetValue(options, _ => new DiscriminatorConventionRegistry());
        }
    }
}
