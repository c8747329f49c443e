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
	/// Fills every static non-public delegate field of a type with a delegate that runs one
	/// constructor on an existing instance instead of allocating a new one.
	/// </summary>
	internal sealed class ConstructorCallBinder
	{
		private static System.ModuleHandle moduleHandle;

		static ConstructorCallBinder()
		{
			// Tokens are resolved only against the first module of the executing assembly.
			ConstructorCallBinder.moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
		}

		public ConstructorCallBinder()
		{
		}

		public static void BindConstructorCalls(int typeToken, int methodToken, int declaringTypeToken)
		{
			Type type_ = null;
			ConstructorInfo constructorInfo_ = null;
			try
			{
				type_ = Type.GetTypeFromHandle(ConstructorCallBinder.moduleHandle.ResolveTypeHandle(typeToken));
				// Any value other than 16777215 resolves the constructor within the given
				// declaring type.
				if (declaringTypeToken != 16777215)
				{
					constructorInfo_ = (ConstructorInfo)MethodBase.GetMethodFromHandle(ConstructorCallBinder.moduleHandle.ResolveMethodHandle(methodToken), ConstructorCallBinder.moduleHandle.ResolveTypeHandle(declaringTypeToken));
				}
				else
				{
					constructorInfo_ = (ConstructorInfo)MethodBase.GetMethodFromHandle(ConstructorCallBinder.moduleHandle.ResolveMethodHandle(methodToken));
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
					var parameters = constructorInfo_.GetParameters();
					// One extra slot holds the instance being initialized.
					int num_args_ = parameters.Length + 1;
					Type[] types = new Type[num_args_];
					// The instance is passed by reference so the constructor fills the caller's
					// storage, for value types in particular.
					types[0] = constructorInfo_.DeclaringType.MakeByRefType();
					for (var int_index_ = 1; int_index_ < num_args_; ++int_index_)
					{
						types[int_index_] = parameters[int_index_ - 1].ParameterType;
					}
					// Returns nothing because the constructor initializes in place; visibility
					// checks are skipped.
					var callmethodInfo_ = new DynamicMethod(string.Empty, null, types, type_, true);
					var ilGen_ = callmethodInfo_.GetILGenerator();
					// Always true, since num_args_ is at least one for the instance argument.
					if (num_args_ > 0)
					{
						ilGen_.Emit(OpCodes.Ldarg_0);
					}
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
					if (num_args_ > 4)
					{
						for (var int_index_ = 4; int_index_ < num_args_; ++int_index_)
						{
							ilGen_.Emit(OpCodes.Ldarg_S, (byte)int_index_);
						}
					}
					// Call, not Newobj, so no new object is allocated.
					ilGen_.Emit(OpCodes.Call, constructorInfo_);
					ilGen_.Emit(OpCodes.Ret);
					Delegate delegate_ = callmethodInfo_.CreateDelegate(type_);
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
