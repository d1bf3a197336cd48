using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ALIpcClient_2026.JaldaRaXP.DB.Query;
using ALIpcClient_2026.DB;

using SPA = System.Runtime.InteropServices.ComVisibleAttribute;

namespace ALIpcClient_2026
{
	/// <summary>
	/// Defines the interface for the ALIpcClient
	/// </summary>
	[SPA(true)]
	public interface IALIpcClient
	{
		/// <summary>
		/// Выполняется установка соединения с ALEngine.<br/>
		/// Do not invoke this method if client and engine are on the same machine.<br/> 
		/// A proper error code could be obtained after exception occurs.  <br/>
		/// Could throws exception "there is no server to connect, probably the server engine is MetaArchitect. Please, close all instances of MetaArchitect and try again".<br/>
		/// Could throws exception "there's no JaldaRa.XP running or server is busy"
		/// </summary>
		bool Connect(string role, int timeOut = 50000);
		//------------------------------------------------------------------------
		/// <summary>
		/// Выполняется закрытие соединения с ALEngine.
		/// </summary>
		void Disconnect();
		//------------------------------------------------------------------------
		/// <summary>
		/// Запускает JaldaRa.XP c параметрами:<br/>
		/// Метод сначала проверяет, работает ли уже JaldaRa.XP.<br/>
		/// Если JaldaRa.XP уже запущен, запуск не производится<br/>
		/// Если запуска не нужен:
		///	1. Открывается (восстанавливается) главное окно JaldaRa.XP<br/>
		///	2. В зависимости от commandParameters происходит либо создание, либо открывает проект<br/>
		///	3. Если обнаружен файл embedded.xcmd.xml - запускается скрипт. Событие IJaldaraEvent: OnAfterCreate<br/>
		/// Запуск происходит с невидимым главным окном JaldaRa.XP, поддерживаются следующие скрипты для запуска в xcmd.xml:<br/>
		///		<Application>JaldaRa.XP 2015_128 (только при запуске JaldaRa.XP. Если JaldaRa.XP уже был запущен, игнорируется)</Application><br/>
		///		<StartWith>New/Project/Last</StartWith><br/>
		///		<FileName>Имя файла, если StartWith=Project</FileName>
		///		<ApplyScript>
		///		<Operations>
		///			<OperationsDescription>Операции по пост-запуску JaldaRa.XP ( только если запущена новая копия ) в порядке создания</OperationsDescription>
		///			<Operation1>
		///			<Function>RunKernelCommand(имя команды ядра)</Function>
		///			<Parameters>параметры команды, как в РК</Parameters>
		///		</Operation1>
		///		<Operation2>
		///			<Function>END</Function>
		///			<Parameters>Выход</Parameters>
		///		</Operation2>
		///	</ApplyScript>
		/// </summary>
		bool StartJaldara(string jaldaraExecutable, string commandParameters,
			uint initalizeTimeout, nint hToWnd, int widthToWnd, int heightToWnd,
			out nint hJaldaraWnd);
		//------------------------------------------------------------------------
		/// <summary>
		/// Внимание! Поддерживается только одна команда: C#->JaldaRa.
		/// Все остальные команды использовать только для поддержки legacy. 
		/// В дальнейшем они уберутся.
		/// </summary>
		void RegisterIndirectCommandQueue(nint functionPointer);
		//------------------------------------------------------------------------
		/// <summary>
		/// Внимание! Поддерживается только одна команда: C#->JaldaRa.
		/// Все остальные команды использовать только для поддержки legacy. 
		/// В дальнейшем они уберутся.
		/// </summary>
		void RegisterDirectCommandQueue(nint functionPointer);
		//------------------------------------------------------------------------
		/// <summary>
		/// Отправка команды в JaldaRa.XP<br/>
		/// !! Все команды кроме cGeneralRPCCall не используются в прямую.<br/>
		/// !! ALIpcClient ReSharper disable once InconsistentNaming
		/// !! ALIpcClient -> sendCommand
		/// !! ALIpcClient ReSharper restore InconsistentNaming
		/// </summary>
		bool SendCommand(ALServerCommandType command, string commandParams,
			bool waitForFinish, out IServerCommandResult result, long sequence = -1);
		//------------------------------------------------------------------------
		/// <summary>
		/// Отправка команды вызывающий обработчик команд реализованный в месте запуска dll (между процессный вызов).
		/// </summary>
		string SendDirectCommand(ALServerCommandType command, string commandParams,
			bool waitForFinish);
		//------------------------------------------------------------------------
	}
	//------------------------------------------------------------------------
	/// <summary>
	/// Serverside interface for returning command execution results.
	/// </summary>
	[SPA(true)]
	public interface IServerCommandResult
	{
		/// <summary>
		/// Check if command is finished
		/// </summary>
		/// <returns></returns>
		bool IsFinished();

		/// <summary>
		/// Get a result value
		/// </summary>
		/// <param name="resultValue"></param>
		/// <returns></returns>
		bool GetResult(ref string resultValue);
	}
	//------------------------------------------------------------------------
	/// <summary>
	/// Command queue types.
	/// </summary>
	[SPA(true)]
	public enum ALServerCommandType
	{
		/// <summary>
		/// cKernelCommand - RunKernelCommand(string cmd, true).
		/// </summary>
		cKernelCommand = 0,

		/// <summary>
		/// cGetProperties - GetFormProperties.
		/// </summary>
		cGetProperties = 1,

		/// <summary>
		/// cSetProperties - SetFormProperties.
		/// </summary>
		cSetProperties = 2,

		/// <summary>
		/// cCreateAppWindow - CreateApplicationWindow.
		/// Please note, this call is not invoked in separate app domain.
		/// </summary>
		cCreateAppWindow = 3,

		/// <summary>
		/// cGetStyles - GetStyles parsed values.
		/// </summary>
		cGetStyles = 4,

		/// <summary>
		/// cRemoveAppWindow - RemoveApplicationWindow.
		/// Please note, this call is not invoked in separate app domain.
		/// </summary>
		cRemoveAppWindow = 5,

		/// <summary>
		/// cGetPropertiesWithFilter - GetFormPropertiesWithFilter.
		/// </summary>
		cGetPropertiesWithFilter = 6,

		/// <summary>
		/// cQueryElements - QueryElements.
		/// </summary>
		cQueryElements = 7,

		/// <summary>
		/// cGeneralRPCCall - GeneralRPCCall.
		/// </summary>
		cGeneralRPCCall = 8,
	}
	//------------------------------------------------------------------------
	/// <summary>
	/// Delegate signature for indirect client function call
	/// </summary>
	[SPA(true)]
	public delegate void IndirectClientFunction(string command,
		string parameter, IClientCommandResult result);

	/// <summary>
	/// Delegate signature for direct client function call
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	public delegate string DirectClientFunction(string command,
		string parameter);
	//------------------------------------------------------------------------
	/// <summary>
	/// Client side interface for returning execution results.
	/// </summary>
	[SPA(true)]
	public interface IClientCommandResult
	{
		/// <summary>
		/// Get the guid of command.
		/// </summary>
		/// <returns></returns>
		string GetCommandID();

		/// <summary>
		/// Set a finished value of a result and it's value.
		/// </summary>
		/// <param name="bValue"></param>
		/// <param name="strValue"></param>
		void SetFinished(bool bValue, string strValue);
	}
	//------------------------------------------------------------------------
	public enum FailureSeverity
	{
		Info,
		Warning,
		Error
	}
	public interface IApplication
	{
		IProject Project { get; }
		bool Connect(int timeOut = 50000);
		ALIpcClient Client { get; }
	}

	public interface IProject
	{
		IViews Views { get; }
		DB.IQuery Query { get; }
		DB.ITransactions Transactions { get; }

		bool OpenProject(string projectFilePath, OpenProjectOptions options = null);
		bool Connect(int timeOut = 50000);
		ALIpcClient Client { get; }
	}

	public interface IViews : IEnumerable<DB.IView>
	{
		int Count { get; }

		[NullableResult]
		DB.IView GetAt(int index);

		[NullableResult]
		DB.IView GetById(ViewId id);
	}
}
