#!/usr/bin/env bash
# Compila todo, levanta el SQL Server sustituto (stubs/SqlServer) y abre el programa bajo Mono.
# Con "test" corre las pruebas en su lugar, contra una base vacia y siempre bajo Xvfb.
# Sin pantalla, el programa tambien usa Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
tmp=$(mktemp -d)
salida=src/bin/Release/net48

# La compilacion reemplaza el archivo de configuracion del programa: se guarda lo que el
# usuario configuro y se repone despues.
[ ! -f $salida/RemitoDeZalretia.exe.config ] || cp $salida/RemitoDeZalretia.exe.config "$tmp/"
dotnet build -c Release RemitoDeZalretia.slnx
[ ! -f "$tmp/RemitoDeZalretia.exe.config" ] || cp "$tmp/RemitoDeZalretia.exe.config" $salida/

if [ "${1:-}" = test ]; then base="$tmp/Sintia.db"; else base=Sintia.db; fi
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll src/Sintia.sql src/App.config "$base" > "$tmp/servidor.log" 2>&1 &
servidor=$!
trap 'kill $servidor 2>/dev/null; rm -rf "$tmp"' EXIT
until grep -q Escuchando "$tmp/servidor.log"; do
    kill -0 $servidor 2>/dev/null || { cat "$tmp/servidor.log"; exit 1; }
    sleep 0.2
done

if [ "${1:-}" = test ]; then
    # Una ventana que falla abre un mensaje y espera: el limite de tiempo corta esa espera.
    timeout 1200 xvfb-run -a dotnet test --no-build -c Release RemitoDeZalretia.slnx
else
    pantalla=()
    [ -n "${DISPLAY:-}" ] || pantalla=(xvfb-run -a)
    "${pantalla[@]}" mono $salida/RemitoDeZalretia.exe
fi
