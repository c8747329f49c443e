using System.Runtime.CompilerServices;
using System.Resources;
using System.Reflection;
using Microsoft.Win32;
using System;
using System.Drawing.Imaging;
using System.Reflection.Emit;
namespace App.Collections
{
	/// <summary>
	/// Fills every static non-public delegate field of a type with a delegate that calls one
	/// method, both given as metadata tokens of this assembly.
	/// </summary>
	internal sealed class MethodDelegateBinder
	{
		private static System.ModuleHandle moduleHandle;

		static MethodDelegateBinder()
		{
			// Tokens are resolved only against the first module of the executing assembly.
			MethodDelegateBinder.moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
		}

		public MethodDelegateBinder()
		{
		}

		/// <summary>
		/// Token resolution failures propagate; a failure for one field is swallowed and leaves
		/// that field unset.
		/// </summary>
		public static void BindDelegates(int typeToken, int methodToken, int declaringTypeToken)
		{
			Type type_ = null;
			MethodInfo methodInfo_ = null;
			try
			{
				type_ = Type.GetTypeFromHandle(MethodDelegateBinder.moduleHandle.ResolveTypeHandle(typeToken));
				// Any value other than 16777215 resolves the method within the given declaring
				// type.
				if (declaringTypeToken != 16777215)
				{
					methodInfo_ = (MethodInfo)MethodBase.GetMethodFromHandle(MethodDelegateBinder.moduleHandle.ResolveMethodHandle(methodToken), MethodDelegateBinder.moduleHandle.ResolveTypeHandle(declaringTypeToken));
				}
				else
				{
					methodInfo_ = (MethodInfo)MethodBase.GetMethodFromHandle(MethodDelegateBinder.moduleHandle.ResolveMethodHandle(methodToken));
				}
			}
			catch (Exception)
			{
				throw;
			}
			foreach (FieldInfo fieldInfo_ in type_.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField))
			{
				try
				{
					Delegate delegate_;
					if (methodInfo_.IsStatic)
					{
						// Static methods bind directly without generated code.
						delegate_ = Delegate.CreateDelegate(fieldInfo_.FieldType, methodInfo_);
					}
					else
					{
						// Instance methods get a dynamic stub whose first argument is the
						// receiver, followed by the method's own parameters.
						var parameters = methodInfo_.GetParameters();
						int num_args_ = parameters.Length + 1;
						Type[] types = new Type[num_args_];
						if (methodInfo_.DeclaringType.IsValueType)
						{
							// Value-type receivers are passed by reference so the call acts on the
							// caller's instance, not a copy.
							types[0] = methodInfo_.DeclaringType.MakeByRefType();
						}
						else
						{
							types[0] = typeof(object);
						}
						for (var int_index_ = 1; int_index_ < num_args_; ++int_index_)
						{
							types[int_index_] = parameters[int_index_ - 1].ParameterType;
						}
						// The stub is owned by type_ and skips visibility checks, so it can call
						// non-public members.
						var callmethodInfo_ = new DynamicMethod(string.Empty, methodInfo_.ReturnType, types, type_, true);
						var ilGen_ = callmethodInfo_.GetILGenerator();
						ilGen_.Emit(OpCodes.Ldarg_0);
						if (num_args_ > 1)
						{
							ilGen_.Emit(OpCodes.Ldarg_1);
						}
						if (num_args_ > 2)
						{
							ilGen_.Emit(OpCodes.Ldarg_2);
						}
						if (num_args_ > 3)
						{
							ilGen_.Emit(OpCodes.Ldarg_3);
						}
						// Arguments from index 4 use Ldarg_S, whose byte operand limits the stub
						// to 256 arguments.
						if (num_args_ > 4)
						{
							for (var int_index_ = 4; int_index_ < num_args_; ++int_index_)
							{
								ilGen_.Emit(OpCodes.Ldarg_S, (byte)int_index_);
							}
						}
						// The field's access flags choose between a virtual and a non-virtual
						// call.
						ilGen_.Emit(fieldInfo_.IsFamilyOrAssembly ? OpCodes.Callvirt : OpCodes.Call, methodInfo_);
						ilGen_.Emit(OpCodes.Ret);
						delegate_ = callmethodInfo_.CreateDelegate(fieldInfo_.FieldType);
					}
					// Null target because the fields are static.
					fieldInfo_.SetValue((object)null, (object)delegate_);
				}
				catch (Exception)
				{
					/* Silence exception */
				}
			}
		}
	}
}
