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
	/// Fills every static non-public delegate field of a type with a delegate that creates a new
	/// object through one constructor.
	/// </summary>
	internal sealed class NewObjectDelegateBinder
	{
		private static System.ModuleHandle moduleHandle;

		static NewObjectDelegateBinder()
		{
			// Tokens are resolved only against the first module of the executing assembly.
			NewObjectDelegateBinder.moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
		}

		public NewObjectDelegateBinder()
		{
		}

		public static void BindConstructors(int typeToken, int methodToken, int declaringTypeToken)
		{
			Type type_ = null;
			ConstructorInfo constructorInfo_ = null;
			try
			{
				type_ = Type.GetTypeFromHandle(NewObjectDelegateBinder.moduleHandle.ResolveTypeHandle(typeToken));
				// Any value other than 16777215 resolves the constructor within the given
				// declaring type.
				if (declaringTypeToken != 16777215)
				{
					constructorInfo_ = (ConstructorInfo)MethodBase.GetMethodFromHandle(NewObjectDelegateBinder.moduleHandle.ResolveMethodHandle(methodToken), NewObjectDelegateBinder.moduleHandle.ResolveTypeHandle(declaringTypeToken));
				}
				else
				{
					constructorInfo_ = (ConstructorInfo)MethodBase.GetMethodFromHandle(NewObjectDelegateBinder.moduleHandle.ResolveMethodHandle(methodToken));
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
					int num_args_ = parameters.Length;
					// The stub takes exactly the constructor's parameters; there is no receiver
					// argument.
					Type[] types = new Type[num_args_];
					for (var int_index_ = 0; int_index_ < num_args_; ++int_index_)
					{
						types[int_index_] = parameters[int_index_].ParameterType;
					}
					// Returns the declaring type; owned by type_ with visibility checks skipped.
					var callmethodInfo_ = new DynamicMethod(string.Empty, constructorInfo_.DeclaringType, types, type_, true);
					var ilGen_ = callmethodInfo_.GetILGenerator();
					// With zero parameters nothing is loaded and Newobj runs alone.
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
						// Ldarg_S takes a byte operand, limiting the stub to 256 arguments.
						for (var int_index_ = 4; int_index_ < num_args_; ++int_index_)
						{
							ilGen_.Emit(OpCodes.Ldarg_S, (byte)int_index_);
						}
					}
					ilGen_.Emit(OpCodes.Newobj, constructorInfo_);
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
