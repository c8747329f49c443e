/*
 * Resolvers produce a value from a containing object, and any resolver converts implicitly into a
 * ValueTransformer bound to its Resolve method; ConstantResolver ignores the containing object and
 * always returns its stored Value.
 */
using System;

namespace App
{
    public abstract class Resolver {
        public const String ContainerMarker = "This|>Container";
        public const String DefaultMarker = "This|>Default";
        public abstract object Resolve(object containingObject);

        public static implicit operator ValueTransformer(Resolver resolver) {
            return new ValueTransformer(resolver.Resolve);
        }
    }

    public sealed class ConstantResolver : Resolver {

        private object _ValueFunction;
        public object Value {
            get { return _ValueFunction; }
            set { _ValueFunction = value; }
        }

        public override object Resolve(object containingObject) {
            return _ValueFunction;
        }
    }
}
