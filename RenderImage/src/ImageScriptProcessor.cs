/*
 * Compiles an image-processing script once, in the constructor, and runs it on each Process call.
 * If the code or output name is null, or compilation fails, there is no runner. Process then
 * returns a clone of the input with the compile-error text, which stays empty when nothing was
 * compiled, and an empty dictionary. Runtime exceptions are turned into the same kind of result.
 * Equality and hashing use only the code and output variable name, so processors built from the
 * same script compare equal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ControlExtensions;
using ImageInterface;
using ImageProcessScript;
using Microsoft.CodeAnalysis.Scripting;
using ImageProcessScriptRunnerFactory = ImageProcessScript.ImageProcessScriptRunnerFactory;

namespace RenderImage
{
	public class ImageScriptProcessor
	{
		public ImageScriptProcessor(string? code, string? outputVariableName)
		{
			_code = code;
			_outputVariableName = outputVariableName;
			if (code is not null && outputVariableName is not null)
			{
				try
				{
					_runner = ImageProcessScriptRunnerFactory.CreateRunner(code, outputVariableName);
				}
				catch (CompilationErrorException compileError)
				{
					// Each compiler diagnostic goes on its own line of the error text.
					_compileError = string.Join(Environment.NewLine, compileError.Diagnostics);
				}
			}
		}

		private readonly string? _code;
		private readonly string? _outputVariableName;
		private readonly ImageProcessScriptRunner? _runner;
		private readonly string _compileError = string.Empty;

		public ImageProcessResult Process(MatWrapper imageSource, IReferenceImages referenceImages, bool isReference, CancellationToken cancellationToken)
		{
			// Without a runner, the input is passed through as a clone and the error text is the
			// stored compile error.
			if (_runner is null) return new ImageProcessResult(imageSource.Clone(), _compileError, new DisposableDictionary<string, MatWrapper>(new Dictionary<string, MatWrapper>()));
			try
			{

				return _runner.Run(imageSource, referenceImages, isReference, cancellationToken);

			}
			catch (Exception e)
			{
				// An exception does not propagate; for example, an ArgumentException becomes the
				// text "ArgumentException : " followed by its message, next to a clone of the
				// input.
				return new ImageProcessResult(imageSource.Clone(), e.GetType().Name + " : " + e.Message, new DisposableDictionary<string, MatWrapper>(new Dictionary<string, MatWrapper>()));
			}
		}

		protected bool Equals(ImageScriptProcessor other)
		{
			return _code == other._code && _outputVariableName == other._outputVariableName;
		}

		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type must match, so a subclass instance never equals a base instance even
			// with the same script.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((ImageScriptProcessor)obj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(_code, _outputVariableName);
		}
	}
}
