using System;
using System.Diagnostics;
using System.Windows.Input;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// A command whose sole purpose is to 
  /// relay its functionality to other
  /// objects by invoking delegates. The
  /// default return value for the CanExecute
  /// method is 'true'.
  /// </summary>
  public class RelayCommand<T> : ICommand
  {
    #region Fields

    /// <summary>
    /// Commands whose parameter is cast to T before the delegates run.
    /// </summary>
    private readonly Action<T> _execute;
    private readonly Predicate<T> _canExecute;

    #endregion // Fields

    #region Constructors

    /// <summary>
    /// Creates a new command that can always execute.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    public RelayCommand(Action<T> execute)
      : this(execute, null)
    {
    }

    /// <summary>
    /// Creates a new command.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    /// <param name="canExecute">The execution status logic.</param>
    public RelayCommand(Action<T> execute, Predicate<T> canExecute)
    {
      if (execute == null)
        throw new ArgumentNullException("execute");

      _execute = execute;
      // A null canExecute means the command can always execute.
      _canExecute = canExecute;
    }
    #endregion // Constructors

    #region ICommand Members

    [DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
      // A parameter of the wrong type throws InvalidCastException. A null parameter with a
      // value-type T throws NullReferenceException.
      return _canExecute == null ? true : _canExecute((T)parameter);
    }

    /// <summary>
    /// WPF raises RequerySuggested on input and focus changes. CommandManager keeps only weak
    /// references, so subscribers must hold their handler themselves.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public void Execute(object parameter)
    {
      _execute((T)parameter);
    }

    #endregion // ICommand Members
  }

  /// <summary>
  /// Each constructor sets exactly one style: parameterless delegates or object-parameter
  /// delegates.
  /// </summary>
  public class RelayCommand : ICommand
  {
    #region Fields

    private readonly Action _execute;
    private readonly Func<bool> _canExecute;

    private readonly Action<object> _executeParameter;
    private readonly Func<object, bool> _canExecuteParameter;

    #endregion // Fields

    #region Constructors

    /// <summary>
    /// Creates a new command that can always execute.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    public RelayCommand(Action execute)
      : this(execute, null)
    {
    }

    /// <summary>
    /// Creates a new command.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    /// <param name="canExecute">The execution status logic.</param>
    public RelayCommand(Action execute, Func<bool> canExecute)
    {
      if (execute == null)
        throw new ArgumentNullException("execute");

      _execute = execute;
      _canExecute = canExecute;
    }


    /// <summary>
    /// Creates a new command that can always execute.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    public RelayCommand(Action<object> execute)
      : this(execute, null)
    {
    }

    /// <summary>
    /// Creates a new command.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    /// <param name="canExecute">The execution status logic.</param>
    public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
    {
      if (execute == null)
        throw new ArgumentNullException("execute");

      _executeParameter = execute;
      _canExecuteParameter = canExecute;
    }
    #endregion // Constructors

    #region ICommand Members

    [DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
      // The parameterised predicate is checked first. With no predicate of either kind, the
      // command can always execute.
      if (_canExecuteParameter != null)
        return _canExecuteParameter(parameter);

      return _canExecute == null ? true : _canExecute();
    }

    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public void Execute(object parameter)
    {
      // The parameterised delegate wins when it is set; otherwise the parameter is ignored.
      if (_executeParameter != null)
      {
        _executeParameter(parameter);
        return;
      }

      _execute();
    }

    #endregion // ICommand Members
  }
}
